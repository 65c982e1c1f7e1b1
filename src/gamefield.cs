/*
 * Builds the playing field's floor and four walls from a skin and stores them in one OpenGL
 * display list, so each frame only replays the recorded commands. RenderImmediate issues the
 * material and geometry calls. The constructor and ChangeSkin wrap it between glNewList and
 * glEndList, so those calls are recorded instead of drawn. ChangeSkin frees the current list
 * before compiling a new one, and render replays whichever list is current.
 */
namespace Arkanoid
{
    using static Arkanoid.OpenGLHelper;
    using System.Drawing;
    using Tao.OpenGl;

    /// <summary>
    /// Das GameField beschreibt das Spielfeld, in dem alle Objekte 
    /// dargestellt werden. Es wird als Display List gezeichnet.
    /// </summary>
    public class GameField
    {
        /// <summary>
        /// Holds -1 only until the constructor stores the list name returned by glGenLists.
        /// </summary>
        private int displayListNr = -1;

        /// <summary>
        /// Erstellt ein GameField
        /// </summary>
        /// <param name="skin">die Skin des Spielfeldes</param>
        public GameField(Skin skin)
        {
            displayListNr = Gl.glGenLists(1);
            // GL_COMPILE records the following commands without executing them, so nothing is
            // drawn until render calls the list.
            Gl.glNewList(this.displayListNr, Gl.GL_COMPILE);
            this.RenderImmediate(skin);
            // Liste abschließen
            Gl.glEndList();
        }

        /// <summary>
        /// Rendert das GameField
        /// </summary>
        public void render()
        {
            // Replays the whole recorded sequence, including the attribute push, the materials and
            // the pop, so the caller's state is restored afterwards.
            Gl.glCallList(displayListNr);
        }

        /// <summary>
        /// Wechselt die Skin des GameFields
        /// </summary>
        /// <param name="newSkin">die neue Skin</param>
        public void ChangeSkin(Skin newSkin)
        {
            // Releasing the old list first keeps repeated skin changes from piling up unused
            // display lists.
            Gl.glDeleteLists(displayListNr, 1);

            displayListNr = Gl.glGenLists(1);

            Gl.glNewList(displayListNr, Gl.GL_COMPILE);
            this.RenderImmediate(newSkin);
            Gl.glEndList();
        }

        /// <summary>
        /// Each face is given as a lower-left corner plus a size vector, with a normal pointing
        /// into the field. For example, the left wall starts at (0,0,depth) with size
        /// (0,height,-depth), so it spans z from depth down to 0 at x=0, facing +x.
        /// </summary>
        public void RenderImmediate(Skin skin)
        {
            // Saving every attribute group keeps the materials set below from leaking into objects
            // drawn after the field.
            Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);

            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_AMBIENT_AND_DIFFUSE, new float[]{0.5f,0.5f,0.5f,1f});
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SPECULAR, new float[]{1f,1f,1f,1f});
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SHININESS, new float[]{100f});
            // Zero emission means the walls get their brightness only from scene lighting.
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_EMISSION, new float[] { 0f, 0f, 0f, 0f });

            // Texturqualität einstellen: feines MipMapping oder grobes MipMapping
            int MipMapsLOD = 1;
            // The chosen level of detail is passed to all five faces.
            if (Globals.Config.LightingModel == LightingModel.PerVertex)
                MipMapsLOD = 10;

            // Untergrund
            Geometry.DrawTexturedRectangle(new int[] { 0, 0, 0 }, // LL
                                           new int[] { Globals.GameFieldSize[0], Globals.GameFieldSize[1], 0 }, // Size
                                           new float[] { 0, 0, 1 }, // Normal
                                           skin[Skin.SkinSide.GameFieldBack],
                                           Color.Transparent, MipMapsLOD, false);
            // Linke Seite
            Geometry.DrawTexturedRectangle(new int[] { 0, 0, Globals.GameFieldSize[2] }, // LL
                                           new int[] { 0, Globals.GameFieldSize[1], -Globals.GameFieldSize[2] }, // Size
                                           new float[] { 1, 0, 0 }, // Normal
                                           skin[Skin.SkinSide.GameFieldLeft],
                                           Color.Transparent, MipMapsLOD, true);
            // Rechte Seite
            Geometry.DrawTexturedRectangle(new int[] { Globals.GameFieldSize[0], 0, 0 }, // LL
                                           new int[] { 0, Globals.GameFieldSize[1], Globals.GameFieldSize[2] }, // Size
                                           new float[] { -1, 0, 0 }, // Normal
                                           skin[Skin.SkinSide.GameFieldRight],
                                           Color.Transparent, MipMapsLOD, true);
            // Obere Seite
            Geometry.DrawTexturedRectangle(new int[] { 0, Globals.GameFieldSize[1], Globals.GameFieldSize[2] }, // LL
                                           new int[] { Globals.GameFieldSize[0], 0, -Globals.GameFieldSize[2] }, // Size
                                           new float[] { 0, -1, 0 }, // Normal
                                           skin[Skin.SkinSide.GameFieldTop],
                                           Color.Transparent, MipMapsLOD, false);
            // Untere Seite
            Geometry.DrawTexturedRectangle(new int[] { 0, 0, 0 }, // LL
                                           new int[] { Globals.GameFieldSize[0], 0, Globals.GameFieldSize[2] }, // Size
                                           new float[] { 0, 1, 0 }, // Normal
                                           skin[Skin.SkinSide.GameFieldBottom],
                                           Color.Transparent, MipMapsLOD, false);

            Gl.glPopAttrib();
        }
    }
}
