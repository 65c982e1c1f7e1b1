namespace Arkanoid
{
    using static Arkanoid.OpenGLHelper;
    using System;
    using System.Drawing;
    using Tao.OpenGl;

    /// <summary>
    /// Die Side Panel Klasse beschreibt das Fenster, welches 
    /// sich neben dem Spieleelement abzeichnet. In ihr steckt die Logik zum Malen 
    /// der Anzeige und bietet den Überblick über das Spiel. Bei dieser Klasse wird 
    /// eine Display List verwendet. 
    /// </summary>
    public class SidePanel
    {
        /// <summary>
        /// The panel starts at the right edge of the field and lies in the plane z =
        /// GameFieldSize[2]. It is 200 wide, 600 high and flat.
        /// </summary>
        private int[] lowerleft = new int[]{Globals.GameFieldSize[0], 0, Globals.GameFieldSize[2]};
        private int[] size = new int[]{200, 600, 0};
        /// <summary>
        /// Text rows are measured down from the top of the field: 130, 156, 186 and 216 for the
        /// labels, and 580 for the frame rate near the bottom. All sit 5 units in front of the
        /// panel surface.
        /// </summary>
        private int[] positionLevelname = new int[]{Globals.GameFieldSize[0] + 120, Globals.GameFieldSize[1] - 130,Globals.GameFieldSize[2] + 5};
        private int[] positionBalls = new int[]{Globals.GameFieldSize[0] + 120, Globals.GameFieldSize[1] - 156,Globals.GameFieldSize[2] + 5};
        private int[] positionScore = new int[]{Globals.GameFieldSize[0] + 120, Globals.GameFieldSize[1] - 186,Globals.GameFieldSize[2] + 5};
        private int[] positionTime = new int[]{Globals.GameFieldSize[0] + 120, Globals.GameFieldSize[1] - 216,Globals.GameFieldSize[2] + 5};
        private int[] positionFPS = new int[]{Globals.GameFieldSize[0] + 165, Globals.GameFieldSize[1] - 580,Globals.GameFieldSize[2] + 5};

        /// <summary>
        /// -1 marks that no list exists yet; the constructor always replaces it.
        /// </summary>
        private int displayListNr = -1;

        /// <summary>
        /// Erzeugt ein neues SidePanel-Object
        /// </summary>
        /// <param name="skin">Skin mit der Textur des SidePanels</param>
        public SidePanel(Skin skin)
        {
            this.CreateDisplayList(skin);
        }

        /// <summary>
        /// Wechselt die Skin der Side Panels
        /// </summary>
        public void ChangeSkin(Skin skin)
        {
            // The old list is freed first; otherwise every skin change leaves one list allocated.
            Gl.glDeleteLists(displayListNr, 1);

            this.CreateDisplayList(skin);
        }

        private void CreateDisplayList(Skin skin)
        {
            // Von OpenGL Display List Nr generieren holen
            displayListNr = Gl.glGenLists(1);
            // GL_COMPILE only records the panel; it appears when render calls the list.
            Gl.glNewList(this.displayListNr, Gl.GL_COMPILE);

            // Texturqualität einstellen: feines MipMapping oder grobes MipMapping
            int MipMapsLOD = 1;
            if (Globals.Config.LightingModel == LightingModel.PerVertex)
                MipMapsLOD = 10;

            // 3D Geometrie malen
            Geometry.DrawTexturedRectangle(this.lowerleft, this.size, new float[]{0f, 0f, -1f}, skin[Skin.SkinSide.SidePanel], Color.Transparent, MipMapsLOD, false);

            // Liste abschließen
            Gl.glEndList();
        }


        /// <summary>
        /// Erstellt das SidePanel
        /// </summary>
        public void render(int FPS, int BallsTillDeath, int Points, TimeSpan levelRunTime, string levelName, Skin skin)
        {
            Gl.glPushMatrix();

            // Saves all attributes so the material settings below do not carry over into later
            // drawing. glPopAttrib at the end restores them.
            Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_AMBIENT_AND_DIFFUSE, new float[]{0.5f,0.5f,0.5f,1f});
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SPECULAR, new float[]{1f,1f,1f,1f});
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SHININESS, new float[]{100f});
            // The list holds no material calls, so these values apply to it. The grey emission
            // brightens the panel regardless of the lights.
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_EMISSION, new float[]{0.4f,0.4f,0.4f,0f});

            // 3D Geometrie malen
            Gl.glCallList(this.displayListNr);

            // Red emission affects only the text, since the panel has already been drawn.
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_EMISSION, new float[]{0.7f, 0f, 0f, 0f});

            // Texte malen
            Font3D.DrawString(this.positionLevelname[0], this.positionLevelname[1], this.positionLevelname[2], Color.Red, levelName, 25f);
            Font3D.DrawString(this.positionBalls[0], this.positionBalls[1], this.positionBalls[2], Color.Red, BallsTillDeath.ToString(), 30f);
            // Padded to at least five digits, e.g. 42 becomes "00042"; longer scores are not cut.
            Font3D.DrawString(this.positionScore[0], this.positionScore[1], this.positionScore[2], Color.Red, Points.ToString().PadLeft(5,'0'), 30f);
            // Only the Minutes and Seconds parts are shown, so a run of 1:05:03 is drawn as
            // "05:03".
            Font3D.DrawString(this.positionTime[0], this.positionTime[1], this.positionTime[2], Color.Red, levelRunTime.Minutes.ToString().PadLeft(2, '0') + ":" + levelRunTime.Seconds.ToString().PadLeft(2, '0'), 30f);
            Font3D.DrawString(this.positionFPS[0], this.positionFPS[1], this.positionFPS[2], Color.Red, FPS.ToString(), 30f);

            Gl.glPopAttrib();
            Gl.glPopMatrix();
        }
    }
}
