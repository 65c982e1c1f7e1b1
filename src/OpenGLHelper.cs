/*
 * Static OpenGL helpers for a Windows renderer built on Tao. Shaders compiles one
 * lighting-and-texture GLSL program and leaves it in use. Textures loads image files into
 * mipmapped GL textures, shrinking large ones to a configured pixel budget first. Geometry emits
 * cuboids and axis-aligned rectangles in immediate mode or as an interleaved float buffer. Font3D
 * and Font2D build glyph display lists starting at list 1000 and draw ASCII strings through them,
 * so whichever Init runs last supplies the glyphs both draw. WindowCreator must create and make
 * current a rendering context before any other member here touches GL.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using Tao.Platform.Windows;
using Tao.OpenGl;
using Tao.OpenAl;
using Mp3Sharp;

namespace Arkanoid
{
    /// <summary>
    /// Abstract only so it cannot be instantiated; it is a container for the nested helper classes,
    /// which hold all of their state in static fields.
    /// </summary>
    public abstract class OpenGLHelper
    {
        /// <summary>
        /// Owns the GL handles of the single shader program; Load creates and activates it, and
        /// Unload returns rendering to the fixed-function pipeline.
        /// </summary>
        public abstract class Shaders
        {
            /// <summary>
            /// Stays 0 until Load runs, which is how Unload tells whether there is anything to
            /// detach.
            /// </summary>
            private static int program = 0;
            private static int vertexShader = 0;
            private static int fragmentShader = 0;

            /// <summary>
            /// Per-pixel lighting from light 0: colour starts at the global ambient term and, for
            /// fragments facing the light, adds distance-attenuated diffuse, ambient and specular
            /// (Blinn half-vector) terms. The lit RGB is multiplied by the texture sample, and
            /// output alpha is texel alpha times material diffuse alpha.
            /// </summary>
            private static string frag = @"
    varying vec4 diffuse,ambientGlobal, ambient;
	varying vec3 normal,lightDir,halfVector;
	varying float dist;
	
    uniform sampler2D tex;
	
	void main()
	{
		vec3 n,halfV,viewV,ldir;
		float NdotL,NdotHV;
		vec4 color = ambientGlobal;

		float att;

	    float at,af;
	    vec3 ct;
	    vec4 texel;
		
		// a fragment shader can't write a varying variable, hence we need
		//a new variable to store the normalized interpolated normal 
		n = normalize(normal);
		
		// compute the dot product between normal and normalized lightdir 
		NdotL = max(dot(n,normalize(lightDir)),0.0);
	
		if (NdotL > 0.0) {
		
			att = 1.0 / (gl_LightSource[0].constantAttenuation +
					gl_LightSource[0].linearAttenuation * dist +
					gl_LightSource[0].quadraticAttenuation * dist * dist);
			color += att * (diffuse * NdotL + ambient);
		
			
			halfV = normalize(halfVector);
			NdotHV = max(dot(n,halfV),0.0);

            color += att * gl_LightSource[0].specular * pow(NdotHV,gl_FrontMaterial.shininess);
		}

        texel = texture2D(tex,gl_TexCoord[0].st);
	    ct = texel.rgb;
	    af = gl_FrontMaterial.diffuse.a;
	    at = texel.a;
    	
	    gl_FragColor = vec4(ct * color.rgb, at * af);	        
	}
";

            /// <summary>
            /// Produces the eye-space normal, the direction and distance to light 0, and the
            /// material terms the fragment shader interpolates. gl_Color is added to the material
            /// diffuse and ambient colours, so glColor calls in Geometry tint lit surfaces rather
            /// than replacing lighting.
            /// </summary>
            private static string vert =
@"
    varying vec4 diffuse,ambientGlobal,ambient;
	varying vec3 normal,lightDir,halfVector;
	varying float dist;
	
	void main()
	{	
		vec4 ecPos;
		vec3 aux;
		
		normal = normalize(gl_NormalMatrix * gl_Normal);
		
		// these are the new lines of code to compute the light's direction 
		ecPos = gl_ModelViewMatrix * gl_Vertex;
		aux = vec3(gl_LightSource[0].position-ecPos);
		lightDir = normalize(aux);
		dist = length(aux);
	
		halfVector = normalize(gl_LightSource[0].halfVector.xyz);
		
		// Compute the diffuse, ambient and globalAmbient terms 
		diffuse = (gl_FrontMaterial.diffuse+gl_Color)* gl_LightSource[0].diffuse;
		
		// The ambient terms have been separated since one of them 
		// suffers attenuation 
		ambient = (gl_FrontMaterial.ambient+gl_Color) * gl_LightSource[0].ambient;
		ambientGlobal = gl_FrontMaterial.emission + gl_LightModel.ambient * (gl_FrontMaterial.ambient+gl_Color);
		
        gl_TexCoord[0] = gl_MultiTexCoord0;
			
		gl_Position = ftransform();
	} 
";

            /// <summary>
            /// Needs a current GL context. The steps run in order: source, compile, create program,
            /// attach, link, use. The program stays bound after return, so every later draw goes
            /// through these shaders until Unload.
            /// </summary>
            public static void Load()
            {
                vertexShader = Gl.glCreateShaderObjectARB(Gl.GL_VERTEX_SHADER);
                fragmentShader = Gl.glCreateShaderObjectARB(Gl.GL_FRAGMENT_SHADER);

                Gl.glShaderSourceARB(vertexShader, 1, new string[] { vert }, null);
                Gl.glShaderSourceARB(fragmentShader, 1, new string[] { frag }, null);

                Gl.glCompileShaderARB(vertexShader);
                Gl.glCompileShaderARB(fragmentShader);

                program = Gl.glCreateProgramObjectARB();
                Gl.glAttachObjectARB(program, fragmentShader);
                Gl.glAttachObjectARB(program, vertexShader);
                Gl.glLinkProgramARB(program);
                Gl.glUseProgramObjectARB(program);
            }

            /// <summary>
            /// Only acts when Load has run; it detaches both shaders and binds program 0, which
            /// returns drawing to fixed-function state.
            /// </summary>
            public static void Unload()
            {
                if (program != 0)
                {
                    Gl.glDetachObjectARB(program, vertexShader);
                    Gl.glDetachObjectARB(program, fragmentShader);
                    Gl.glUseProgram(0);
                }
            }



        }
        /// <summary>
        /// Turns images into GL texture names; the file overload resizes and disposes, and the
        /// Bitmap overload does the upload.
        /// </summary>
        public abstract class Textures
        {
            /// <summary>
            /// Repeating sets both wrap modes to repeat, Sky clamps to the edge texels so a skybox
            /// shows no seams, and Billboard leaves the wrap modes at the new texture's defaults,
            /// which in OpenGL are repeat.
            /// </summary>
            public enum TextureType { Repeating, Sky, Billboard }

            /// <summary>
            /// Constructs a texture from file, and returns the texture ID.
            /// </summary>
            /// <param name="path">The path to the texture file.</param>
            /// <returns>Returns the texture ID if the file was loaded, otherwise -1.</returns>
            public static int LoadTexture(string path, TextureType textype)
            {
                // Only a missing file yields -1; a file that is present but not a readable image
                // makes Image.FromFile throw instead.
                if (!File.Exists(path))
                    return -1; //no file was found

                // Image.FromFile keeps the file open until the image is disposed, which is why
                // every path below disposes the bitmap.
                Bitmap bitmap = (Bitmap)Image.FromFile(path);

                // --------------------------------------	
                // -------- Texture downsize code -------
                double sq = bitmap.Width * bitmap.Height;
                // The budget is an area of MaxTexSize squared pixels, not a per-side limit, so a
                // long thin image may keep a side above MaxTexSize.
                double sx = (double)Globals.Config.MaxTexSize * Globals.Config.MaxTexSize;
                if (sq > sx)
                {
                    // Scaling both sides by the square root of the area ratio keeps the aspect
                    // ratio. Example with MaxTexSize 512 and a 1024×768 image: ratio 262144/786432
                    // = 0.333, sqrt 0.577, newx 591.2 → 591 → 590 after the even check; newy
                    // 590×768/1024 = 442.5 → 442; 590×442 = 260780 pixels, within the budget.
                    double ratio = sx / sq;
                    double newx = Math.Sqrt(ratio) * bitmap.Width;
                    // Convert.ToInt32 rounds to the nearest integer and sends exact halves to the
                    // even neighbour, so 442.5 becomes 442.
                    int newdx = Convert.ToInt32(newx);
                    // Odd sides are trimmed by one so both sides come out even.
                    if (newdx % 2 != 0)
                        newdx -= 1;
                    // The height comes from the already-trimmed width, which keeps the aspect
                    // ratio as close as the rounding allows.
                    double newy = (double)newdx * bitmap.Height / bitmap.Width;
                    int newdy = Convert.ToInt32(newy);
                    if (newdy % 2 != 0)
                        newdy -= 1;
                    // The new bitmap keeps the source pixel format, and DrawImage stretches the
                    // whole source into it.
                    Bitmap resizedbitmap = new Bitmap(newdx, newdy, bitmap.PixelFormat);
                    Graphics graphics = System.Drawing.Graphics.FromImage(resizedbitmap);
                    graphics.DrawImage(bitmap, 0, 0, newdx, newdy);
                    graphics.Dispose();
                    // The source is disposed before the reference is replaced, which releases its
                    // file handle; the resized bitmap is disposed after upload at the end of the
                    // method.
                    bitmap.Dispose();
                    bitmap = resizedbitmap;
                }
                // -------------------------------

                int id = LoadTexture(bitmap, textype);

                // gluBuild2DMipmaps copies the pixels into GL memory, so the bitmap is no longer
                // needed once the ID exists.
                bitmap.Dispose();

                return id;
            }

            /// <summary>
            /// Shorthand for the repeating wrap mode.
            /// </summary>
            public static int LoadTexture(string path)
            {
                return LoadTexture(path, TextureType.Repeating);
            }

            /// <summary>
            /// Generates one texture name and binds it, so it is still the bound 2D texture when
            /// this returns. The caller keeps ownership of the bitmap; it is neither disposed nor
            /// changed here.
            /// </summary>
            public static int LoadTexture(Bitmap bitmap, TextureType textype)
            {
                int[] texIDs = new int[1];
                Gl.glGenTextures(1, texIDs);
                Gl.glBindTexture(Gl.GL_TEXTURE_2D, texIDs[0]);

                switch (textype)
                {
                    case TextureType.Repeating:
                        Gl.glTexParameterf(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_S, Gl.GL_REPEAT);
                        Gl.glTexParameterf(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_T, Gl.GL_REPEAT);
                        break;
                    case TextureType.Sky:
                        Gl.glTexParameterf(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_S, Gl.GL_CLAMP_TO_EDGE);
                        Gl.glTexParameterf(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_T, Gl.GL_CLAMP_TO_EDGE);
                        break;
                    case TextureType.Billboard:
                        break;
                }

                // The trilinear minification filter needs a complete mipmap chain;
                // gluBuild2DMipmaps below supplies it, and without it the texture would be
                // incomplete and sample as if unbound.
                Gl.glTexParameterf(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
                Gl.glTexParameterf(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR_MIPMAP_LINEAR);

                System.Drawing.Imaging.BitmapData bmpData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                             ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

                // Locked as 32 bpp ARGB whatever the bitmap's format: four bytes a pixel in BGRA
                // order. The GL_RGB internal format drops alpha, so the shader sees texel
                // alpha 1. gluBuild2DMipmaps also rescales sides that are not powers of two.
                Glu.gluBuild2DMipmaps(Gl.GL_TEXTURE_2D, Gl.GL_RGB, bmpData.Width, bmpData.Height,
                                        Gl.GL_BGRA, Gl.GL_UNSIGNED_BYTE, bmpData.Scan0);

                // Scan0 is only valid while the bits are locked, so unlocking has to wait until
                // the upload has read them.
                bitmap.UnlockBits(bmpData);

                // This overload always returns a fresh GL name; the -1 case comes only from the
                // file overload.
                return texIDs[0];
            }
        }
        /// <summary>
        /// Draws boxes and flat rectangles in integer world coordinates. An ID of -1, or an empty
        /// ID array for cuboids, means untextured and coloured.
        /// </summary>
        public abstract class Geometry
        {
            /// <summary>
            /// Builds 24 vertices (6 faces × 4 corners) of 8 floats each, 192 floats in all. Each
            /// vertex holds texcoord s,t, then normal x,y,z, then position x,y,z, the same order as
            /// OpenGL's GL_T2F_N3F_V3F interleaved format. Vertex j of face i starts at (i*4+j)*8;
            /// face 2, vertex 1 starts at 72.
            /// </summary>
            public static float[] GetCuboidVertexBuffer(int[] lowerleft, int[] size, int[] TexIDs, Color color)
            {
                // Corners 0–3 form the face at the lower z, going counterclockwise from lowerleft
                // through +x, +x+y and +y; corners 4–7 repeat that pattern at z + size[2].
                // Example: lowerleft (0,0,0), size (2,1,3) gives corner 6 = (2,1,3).
                int[,] cornercoords = new int[8, 3];
                cornercoords[0, 0] = lowerleft[0];
                cornercoords[0, 1] = lowerleft[1];
                cornercoords[0, 2] = lowerleft[2];

                cornercoords[1, 0] = size[0] + lowerleft[0];
                cornercoords[1, 1] = lowerleft[1];
                cornercoords[1, 2] = lowerleft[2];

                cornercoords[2, 0] = size[0] + lowerleft[0];
                cornercoords[2, 1] = size[1] + lowerleft[1];
                cornercoords[2, 2] = lowerleft[2];

                cornercoords[3, 0] = lowerleft[0];
                cornercoords[3, 1] = size[1] + lowerleft[1];
                cornercoords[3, 2] = lowerleft[2];

                cornercoords[4, 0] = lowerleft[0];
                cornercoords[4, 1] = lowerleft[1];
                cornercoords[4, 2] = size[2] + lowerleft[2];

                cornercoords[5, 0] = size[0] + lowerleft[0];
                cornercoords[5, 1] = lowerleft[1];
                cornercoords[5, 2] = size[2] + lowerleft[2];

                cornercoords[6, 0] = size[0] + lowerleft[0];
                cornercoords[6, 1] = size[1] + lowerleft[1];
                cornercoords[6, 2] = size[2] + lowerleft[2];

                cornercoords[7, 0] = lowerleft[0];
                cornercoords[7, 1] = size[1] + lowerleft[1];
                cornercoords[7, 2] = size[2] + lowerleft[2];

                // Each row lists the four corners of one face, in the same row order as normals:
                // −z, +z, +y, −y, +x, −x. With positive sizes every face is wound counterclockwise
                // seen from outside, OpenGL's default front face; for example the cross product of
                // the edges of row 2 (7→6, 7→2) points along +y.
                int[,] cornerorder = new int[,]  { {1,0,3,2}, {4,5,6,7}, {7,6,2,3}, 
				                                       {0,1,5,4}, {2,6,5,1}, {7,3,0,4} };

                // The four listed corners of every face map to the texture's corners, so each face
                // shows the whole texture once.
                int[,] texcorners = new int[,] { { 0, 0 }, { 1, 0 }, { 1, 1 }, { 0, 1 } };

                float[,] normals = new float[,] { { 0, 0, -1 }, { 0, 0, 1 }, { 0, 1, 0 }, 
				                                { 0, -1, 0 }, { 1, 0, 0 }, { -1, 0, 0 } };

                float[] vertbuffer = new float[6 * 4 * (2 + 3 + 3)];
                for (int i = 0; i < 6; i++)
                    for (int j = 0; j < 4; j++)
                    {
                        vertbuffer[(i * 4 + j) * 8 + 0] = texcorners[j, 0];
                        vertbuffer[(i * 4 + j) * 8 + 1] = texcorners[j, 1];
                        vertbuffer[(i * 4 + j) * 8 + 2] = normals[i, 0];
                        vertbuffer[(i * 4 + j) * 8 + 3] = normals[i, 1];
                        vertbuffer[(i * 4 + j) * 8 + 4] = normals[i, 2];
                        vertbuffer[(i * 4 + j) * 8 + 5] = cornercoords[cornerorder[i, j], 0];
                        vertbuffer[(i * 4 + j) * 8 + 6] = cornercoords[cornerorder[i, j], 1];
                        vertbuffer[(i * 4 + j) * 8 + 7] = cornercoords[cornerorder[i, j], 2];
                    }

                return vertbuffer;
            }

            /// <summary>
            /// Draws the same box as GetCuboidVertexBuffer with immediate-mode quads. An empty
            /// TexIDs draws untextured in the given colour. One ID is used for all faces. More IDs
            /// select one texture per face by face index, so the array then needs at least six
            /// entries.
            /// </summary>
            public static void DrawCuboid(int[] lowerleft, int[] size, int[] TexIDs, Color color)
            {
                int[,] cornercoords = new int[8, 3];
                cornercoords[0, 0] = lowerleft[0];
                cornercoords[0, 1] = lowerleft[1];
                cornercoords[0, 2] = lowerleft[2];

                cornercoords[1, 0] = size[0] + lowerleft[0];
                cornercoords[1, 1] = lowerleft[1];
                cornercoords[1, 2] = lowerleft[2];

                cornercoords[2, 0] = size[0] + lowerleft[0];
                cornercoords[2, 1] = size[1] + lowerleft[1];
                cornercoords[2, 2] = lowerleft[2];

                cornercoords[3, 0] = lowerleft[0];
                cornercoords[3, 1] = size[1] + lowerleft[1];
                cornercoords[3, 2] = lowerleft[2];

                cornercoords[4, 0] = lowerleft[0];
                cornercoords[4, 1] = lowerleft[1];
                cornercoords[4, 2] = size[2] + lowerleft[2];

                cornercoords[5, 0] = size[0] + lowerleft[0];
                cornercoords[5, 1] = lowerleft[1];
                cornercoords[5, 2] = size[2] + lowerleft[2];

                cornercoords[6, 0] = size[0] + lowerleft[0];
                cornercoords[6, 1] = size[1] + lowerleft[1];
                cornercoords[6, 2] = size[2] + lowerleft[2];

                cornercoords[7, 0] = lowerleft[0];
                cornercoords[7, 1] = size[1] + lowerleft[1];
                cornercoords[7, 2] = size[2] + lowerleft[2];

                int[,] cornerorder = new int[,]  { {1,0,3,2}, {4,5,6,7}, {7,6,2,3}, 
				                                       {0,1,5,4}, {2,6,5,1}, {7,3,0,4} };

                float[,] normals = new float[,] { { 0, 0, -1 }, { 0, 0, 1 }, { 0, 1, 0 }, 
				                                { 0, -1, 0 }, { 1, 0, 0 }, { -1, 0, 0 } };

                // The colour is set only when untextured. Textured faces keep whatever colour is
                // current, which the vertex shader adds into the lit material colour.
                if (TexIDs.Length == 0)
                    Gl.glColor3ub(color.R, color.G, color.B);

                for (int i = 0; i < 6; i++)
                {
                    // Binding persists across quads, so one bind before face 0 covers all six
                    // faces. Binds happen before glBegin because glBindTexture is not allowed
                    // inside a Begin/End pair.
                    if (TexIDs.Length == 1)
                    {
                        if (i == 0)
                            Gl.glBindTexture(Gl.GL_TEXTURE_2D, TexIDs[0]);
                    }
                    else if (TexIDs.Length > 1)
                        Gl.glBindTexture(Gl.GL_TEXTURE_2D, TexIDs[i]);

                    // The normal is current-state, so setting it once applies to all four vertices
                    // of the face.
                    Gl.glBegin(Gl.GL_QUADS);
                    Gl.glNormal3f(normals[i, 0], normals[i, 1], normals[i, 2]);
                    if (TexIDs.Length != 0) Gl.glTexCoord2i(0, 0);
                    Gl.glVertex3i(cornercoords[cornerorder[i, 0], 0], cornercoords[cornerorder[i, 0], 1], cornercoords[cornerorder[i, 0], 2]);
                    if (TexIDs.Length != 0) Gl.glTexCoord2i(1, 0);
                    Gl.glVertex3i(cornercoords[cornerorder[i, 1], 0], cornercoords[cornerorder[i, 1], 1], cornercoords[cornerorder[i, 1], 2]);
                    if (TexIDs.Length != 0) Gl.glTexCoord2i(1, 1);
                    Gl.glVertex3i(cornercoords[cornerorder[i, 2], 0], cornercoords[cornerorder[i, 2], 1], cornercoords[cornerorder[i, 2], 2]);
                    if (TexIDs.Length != 0) Gl.glTexCoord2i(0, 1);
                    Gl.glVertex3i(cornercoords[cornerorder[i, 3], 0], cornercoords[cornerorder[i, 3], 1], cornercoords[cornerorder[i, 3], 2]);
                    Gl.glEnd();
                }
            }

            /// <summary>
            /// Draws one quad; exactly one of the three size components is expected to be zero, and
            /// that axis decides the plane. Traced: size (4,0,2) from the origin gives
            /// (0,0,2),(4,0,2),(4,0,0),(0,0,0); size (4,3,0) gives (0,0,0),(4,0,0),(4,3,0),(0,3,0);
            /// size (0,3,2) gives (0,0,2),(0,0,0),(0,3,0),(0,3,2). The normal is taken from the
            /// caller, not derived from the corners.
            /// </summary>
            public static void DrawAxisAlignedTexturedRectangle(int[] lowerleft, int[] size, float[] normal, int texID, Color color)
            {
                if (texID == -1)
                    Gl.glColor3ub(color.R, color.G, color.B);
                else
                    Gl.glBindTexture(Gl.GL_TEXTURE_2D, texID);

                // Set before glBegin; the current normal carries into every vertex of the quad.
                Gl.glNormal3f(normal[0], normal[1], normal[2]);
                Gl.glBegin(Gl.GL_QUADS);
                if (texID != -1) Gl.glTexCoord2i(0, 0);
                Gl.glVertex3i(lowerleft[0], lowerleft[1], lowerleft[2] + size[2]);
                if (texID != -1) Gl.glTexCoord2i(1, 0);
                Gl.glVertex3i(lowerleft[0] + size[0], lowerleft[1], (size[1] == 0 ? lowerleft[2] + size[2] : lowerleft[2]));
                if (texID != -1) Gl.glTexCoord2i(1, 1);
                Gl.glVertex3i(lowerleft[0] + size[0], lowerleft[1] + size[1], lowerleft[2]);
                if (texID != -1) Gl.glTexCoord2i(0, 1);
                Gl.glVertex3i(lowerleft[0], lowerleft[1] + size[1], (size[1] == 0 ? lowerleft[2] : lowerleft[2] + size[2]));
                Gl.glEnd();
            }

            /// <summary>
            /// Same planes and corner pattern as DrawAxisAlignedTexturedRectangle, split into a
            /// subdivisions × subdivisions grid of quads whose texture coordinates cover the whole
            /// texture once across the grid. The vertex shader computes light direction and
            /// distance per vertex, so more cells sample them more often. reverse emits each quad's
            /// corners in the opposite order, flipping its winding but not the normal.
            /// </summary>
            public static void DrawTexturedRectangle(int[] lowerleft, int[] size, float[] normal, int texID, Color color,
                                                        int subdivisions, bool reverse)
            {
                if (texID == -1)
                    Gl.glColor3ub(color.R, color.G, color.B);
                else
                    Gl.glBindTexture(Gl.GL_TEXTURE_2D, texID);

                Gl.glNormal3f(normal[0], normal[1], normal[2]);
                Gl.glBegin(Gl.GL_QUADS);
                // The flat axis gets step 0. With subdivisions of 0, every non-flat axis gets subd
                // 0, so the loops draw nothing.
                double[] step = new double[] { (double)size[0] / subdivisions, (double)size[1] / subdivisions, (double)size[2] / subdivisions };
                // The flat axis loops once, so the triple loop walks a 2D grid. Example: size
                // (4,0,2) with subdivisions 2 gives step (2,0,1) and subd (2,1,2), four cells.
                int[] subd = new int[] { (size[0] == 0 ? 1 : subdivisions), (size[1] == 0 ? 1 : subdivisions), (size[2] == 0 ? 1 : subdivisions) };
                for (int[] i = new int[3] { 0, 0, 0 }; i[0] < subd[0]; i[0]++)
                    for (i[1] = 0; i[1] < subd[1]; i[1]++)
                        for (i[2] = 0; i[2] < subd[2]; i[2]++)
                        {
                            // The lower corner of the current cell; the cell's other corners are
                            // this plus step along the two non-flat axes.
                            double[] fromcorner = new double[] { lowerleft[0] + i[0] * step[0], lowerleft[1] + i[1] * step[1], lowerleft[2] + i[2] * step[2] };
                            try
                            {
                                // j and k pick the grid axes that drive s and t. The later checks
                                // override earlier ones: xy plane gives s from x and t from y, xz
                                // gives s from x and t from z, and yz gives s from z and t from y.
                                int j = 0, k = 1;
                                if (size[2] == 0) { j = 0; k = 1; };
                                if (size[1] == 0) { j = 0; k = 2; };
                                if (size[0] == 0) { j = 2; k = 1; };
                                // Corners 1–4 follow the same positional pattern as the
                                // single-quad method; reversing the list only changes emission
                                // order.
                                int[] vertexorder = new int[] { 1, 2, 3, 4 };
                                if (reverse)
                                    vertexorder = new int[] { 4, 3, 2, 1 };
                                for (int z = 0; z <= 3; z++)
                                    switch (vertexorder[z])
                                    {
                                        // On the xy and yz planes t counts down from subdivisions,
                                        // flipping the texture against the axis. Example for an xy
                                        // cell (0,0) with subdivisions 2: corner 1 at the cell
                                        // origin gets (0, 1), and corner 4, one step up in y, gets
                                        // (0, 0.5).
                                        case 1:
                                            {
                                                if (texID != -1)
                                                {
                                                    if (size[0] == 0)
                                                        Gl.glTexCoord2d((double)(i[j] + 1) / subd[j], (double)(subdivisions - i[k]) / subd[k]);
                                                    else if (size[1] == 0)
                                                        Gl.glTexCoord2d((double)i[j] / subd[j], (double)(i[k] + 1) / subd[k]);
                                                    else
                                                        Gl.glTexCoord2d((double)i[j] / subd[j], (double)(subdivisions - i[k]) / subd[k]);
                                                }
                                                // On the xy plane step[2] is 0, so this is the
                                                // cell's origin corner; on the xz and yz planes it
                                                // is the corner one step along z.
                                                Gl.glVertex3d(fromcorner[0], fromcorner[1], fromcorner[2] + step[2]);
                                                break;
                                            }
                                        case 2:
                                            {
                                                if (texID != -1)
                                                {
                                                    if (size[0] == 0)
                                                        Gl.glTexCoord2d((double)i[j] / subd[j], (double)(subdivisions - i[k]) / subd[k]);
                                                    else if (size[1] == 0)
                                                        Gl.glTexCoord2d((double)(i[j] + 1) / subd[j], (double)(i[k] + 1) / subd[k]);
                                                    else
                                                        Gl.glTexCoord2d((double)(i[j] + 1) / subd[j], (double)(subdivisions - i[k]) / subd[k]);
                                                }
                                                Gl.glVertex3d(fromcorner[0] + step[0], fromcorner[1], (step[1] == 0 ? fromcorner[2] + step[2] : fromcorner[2]));
                                                break;
                                            }
                                        case 3:
                                            {
                                                if (texID != -1)
                                                {
                                                    if (size[0] == 0)
                                                        Gl.glTexCoord2d((double)i[j] / subd[j], (double)(subdivisions - (i[k] + 1)) / subd[k]);
                                                    else if (size[1] == 0)
                                                        Gl.glTexCoord2d((double)(i[j] + 1) / subd[j], (double)i[k] / subd[k]);
                                                    else
                                                        Gl.glTexCoord2d((double)(i[j] + 1) / subd[j], (double)(subdivisions - (i[k] + 1)) / subd[k]);
                                                }
                                                Gl.glVertex3d(fromcorner[0] + step[0], fromcorner[1] + step[1], fromcorner[2]);
                                                break;
                                            }
                                        case 4:
                                            {
                                                if (texID != -1)
                                                {
                                                    if (size[0] == 0)
                                                        Gl.glTexCoord2d((double)(i[j] + 1) / subd[j], (double)(subdivisions - (i[k] + 1)) / subd[k]);
                                                    else if (size[1] == 0)
                                                        Gl.glTexCoord2d((double)i[j] / subd[j], (double)i[k] / subd[k]);
                                                    else
                                                        Gl.glTexCoord2d((double)i[j] / subd[j], (double)(subdivisions - (i[k] + 1)) / subd[k]);
                                                }
                                                Gl.glVertex3d(fromcorner[0], fromcorner[1] + step[1], (step[1] == 0 ? fromcorner[2] : fromcorner[2] + step[2]));
                                                break;
                                            }
                                    }
                            }
                            catch
                            {

                            }
                        }
                // GL_QUADS treats every four vertices as a separate quad, so a single Begin/End
                // pair holds the whole grid.
                Gl.glEnd();
            }

        }
        /// <summary>
        /// Extruded 3D text: Init builds outline display lists from a GDI font, and DrawString
        /// draws a string centred on a point.
        /// </summary>
        public class Font3D
        {

            /// <summary>
            /// Extrusion depth passed to wglUseFontOutlines; it is also reported as the z of a
            /// measured string.
            /// </summary>
            static float mChardepth = 0;

            /// <summary>
            /// One entry per character code, filled by wglUseFontOutlines and read by
            /// measureString.
            /// </summary>
            static Gdi.GLYPHMETRICSFLOAT[] glyphMetrics;

            /// <summary>
            /// Creates a GDI font of default height from familyName, with weight 700 when bold and
            /// the default weight otherwise, and selects it into the DC. It then builds outline
            /// lists at base 1000, extruded by chardepth with chordal deviation deviation, as
            /// filled polygons when solid and as lines otherwise.
            /// </summary>
            public static void Init(IntPtr HDC, string fontName, string familyName, float chardepth, float deviation, bool solid,
                                        int escape, int orientation, bool bold, bool italic, bool underline, bool strikeout)
            {

                mChardepth = chardepth;

                IntPtr font = Gdi.CreateFont(0, 0, escape, orientation, (bold ? 700 : 0), (italic), (underline),
                                        (strikeout), Gdi.ANSI_CHARSET,
                                        Gdi.OUT_TT_PRECIS,
                                        Gdi.CLIP_DEFAULT_PRECIS, Gdi.ANTIALIASED_QUALITY,
                                        Gdi.DEFAULT_PITCH, familyName);

                IntPtr oldFont = Gdi.SelectObject(HDC, font);
                glyphMetrics = new Gdi.GLYPHMETRICSFLOAT[256];
                // First 0 and count 255 cover character codes 0–254 as lists 1000–1254; metrics
                // entry 255 keeps its zeroed default.
                Wgl.wglUseFontOutlinesW(HDC, 0, 255, 1000, deviation, chardepth,
                                        (solid == true) ? 1 : 0, glyphMetrics);


                // The display lists already hold the glyph geometry, so the font object is not
                // needed once they are built; it is deselected first, as a selected font can't be
                // deleted.
                Gdi.SelectObject(HDC, oldFont);
                Gdi.DeleteObject(font);


            }
            /// <summary>
            /// Sums each glyph's advance and keeps the tallest black-box height, indexing metrics
            /// by character code, so Init must run first and every character must be below 256.
            /// Example: advances 0.7 and 0.65 for a two-letter string give width 1.35.
            /// </summary>
            private static Vector3 measureString(string text)
            {
                float totalWidth = 0.0f;
                float maxHeight = 0.0f;

                for (int c = 0; c < text.Length; c++)
                {
                    totalWidth += glyphMetrics[text[c]].gmfCellIncX;
                    if (maxHeight < glyphMetrics[text[c]].gmfBlackBoxY)
                        maxHeight = glyphMetrics[text[c]].gmfBlackBoxY;
                }
                return new Vector3(totalWidth, maxHeight, mChardepth);

            }

            /// <summary>
            /// Centres the string on (x, y) in its plane at depth z, scaled by size. Matrix order
            /// makes a glyph point v land at size*(v + d) + (x, y) in x and y, with z unscaled.
            /// Example: size 2, x 100, width 1.35 spans from 98.65 to 101.35.
            /// </summary>
            public static void DrawString(int x, int y, int z, System.Drawing.Color color, string str, float size)
            {



                float dx = 0.0f;
                float dy = 0.0f;
                float dz = 0.0f;
                Vector3 dims = measureString(str);
                dy -= dims.y / 2.0f;
                dx -= dims.x / 2.0f;
                Gl.glPushMatrix();
                // Pushing every attribute means disabling texturing and changing colour are undone
                // by the pop, leaving the caller's state as it was.
                Gl.glPushAttrib(Gl.GL_ALL_ATTRIB_BITS);
                Gl.glScalef(size, size, 1);
                Gl.glTranslatef(dx, dy, dz);
                Gl.glTranslatef(x / size, y / size, z);
                Gl.glDisable(Gl.GL_TEXTURE_2D);
                Gl.glColor3ub(color.R, color.G, color.B);
                // Matches the base used in Init, so byte c calls list 1000 + c. Encoding.ASCII
                // turns characters above 127 into '?'.
                Gl.glListBase(1000);
                Gl.glCallLists(str.Length, Gl.GL_UNSIGNED_BYTE, System.Text.Encoding.ASCII.GetBytes(str));
                Gl.glPopAttrib();
                Gl.glPopMatrix();

            }
        }
        /// <summary>
        /// Raster text in window pixels: Init builds bitmap glyph lists, and DrawString places them
        /// with the raster position.
        /// </summary>
        public class Font2D
        {
            /// <summary>
            /// Builds lists 1000–1254 from whatever font is selected into the DC, the same range
            /// Font3D.Init writes.
            /// </summary>
            public static void Init(System.IntPtr HDC)
            {
                Wgl.wglUseFontBitmapsW(HDC, 0, 255, 1000);

            }

            /// <summary>
            /// Draws str with its first character at pixel x and at y measured down from the top of
            /// the panel.
            /// </summary>
            public static void DrawString(int x, int y, Color color, String str)
            {

                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] stringBytes = asciiEncoding.GetBytes(str);


                Gl.glDisable(Gl.GL_TEXTURE_2D);
                // glRasterPos latches the current colour as the raster colour, so the colour has
                // to be set before PositionText or the text keeps the previous colour.
                Gl.glColor3ub(color.R, color.G, color.B);

                PositionText(x, y);

                Gl.glListBase(1000);

                Gl.glCallLists(stringBytes.Length, Gl.GL_UNSIGNED_BYTE, stringBytes);

                // Texturing is switched back on whatever its state was before the call.
                Gl.glEnable(Gl.GL_TEXTURE_2D);
            }

            /// <summary>
            /// Places the raster position at a window pixel: with identity matrices, (0,0,0,1) maps
            /// to the viewport centre, and a zero-size viewport at (x−1, y−1) puts that centre
            /// exactly there. Popping the attribute bits restores the real viewport and matrix
            /// mode, while the raster position survives because it is not in the pushed groups.
            /// </summary>
            public static void PositionText(int x, int y)
            {
                Gl.glPushAttrib(Gl.GL_VIEWPORT_BIT | Gl.GL_TRANSFORM_BIT);
                Gl.glMatrixMode(Gl.GL_PROJECTION);
                Gl.glPushMatrix();
                Gl.glLoadIdentity();
                Gl.glMatrixMode(Gl.GL_MODELVIEW);
                Gl.glPushMatrix();
                Gl.glLoadIdentity();
                // Converts from top-down to OpenGL's bottom-up rows, less 10. Example: panel
                // height 600 and y 20 give 570, so the raster lands at row 569.
                y = Globals.OGLPanelHeight - 10 - y;
                Gl.glViewport(x - 1, y - 1, 0, 0);
                Gl.glRasterPos4f(0, 0, 0, 1);
                Gl.glPopMatrix();
                Gl.glMatrixMode(Gl.GL_PROJECTION);
                Gl.glPopMatrix();
                Gl.glPopAttrib();
            }
        }
        /// <summary>
        /// Creates a double-buffered OpenGL context on a window through WGL.
        /// </summary>
        public class WindowCreator
        {
            /// <summary>
            /// Main-plane flag value for wglSwapLayerBuffers.
            /// </summary>
            private const int WGL_SWAP_MAIN_PLANE = 1;

            [System.Runtime.InteropServices.DllImport("kernel32")]
            public static extern uint GetLastError();

            /// <summary>
            /// Returns 0 on success, otherwise the Win32 error code; the DC and context come back
            /// through the ref parameters. On success the new context is current on the calling
            /// thread, and the caller must delete it at clean-up. Only the wglMakeCurrent failure
            /// path deletes the context and zeroes refRC.
            /// </summary>
            public static uint CreateRenderingContext(IntPtr HWND, ref IntPtr HDC, ref IntPtr refRC)
            {
                HDC = User.GetDC(HWND);

                Tao.Platform.Windows.Wgl.wglSwapLayerBuffers(HDC, WGL_SWAP_MAIN_PLANE);

                Gdi.PIXELFORMATDESCRIPTOR pfd = new Gdi.PIXELFORMATDESCRIPTOR();
                // The descriptor must state its own size and version 1 for GDI to accept it.
                pfd.nSize = (short)System.Runtime.InteropServices.Marshal.SizeOf(typeof(Gdi.PIXELFORMATDESCRIPTOR));
                pfd.nVersion = 1;
                pfd.dwFlags = (int)(Gdi.PFD_DRAW_TO_WINDOW | Gdi.PFD_SUPPORT_OPENGL | Gdi.PFD_DOUBLEBUFFER);
                // 0 is the RGBA pixel type; with cColorBits 32 and cDepthBits 32 it asks for a
                // 32-bit colour buffer and a 32-bit depth buffer, and the per-channel fields left
                // at 0 carry no request.
                pfd.iPixelType = 0;
                pfd.cColorBits = 32;
                pfd.cRedBits = 0;
                pfd.cRedShift = 0;
                pfd.cGreenBits = 0;
                pfd.cGreenShift = 0;
                pfd.cBlueBits = 0;
                pfd.cBlueShift = 0;
                pfd.cAlphaBits = 0;
                pfd.cAlphaShift = 0;
                pfd.cAccumBits = 0;
                pfd.cAccumRedBits = 0;
                pfd.cAccumGreenBits = 0;
                pfd.cAccumBlueBits = 0;
                pfd.cAccumAlphaBits = 0;
                pfd.cDepthBits = 32;
                pfd.cStencilBits = 0;
                pfd.cAuxBuffers = 0;
                pfd.iLayerType = 0;
                pfd.bReserved = 0;
                pfd.dwLayerMask = 0;
                pfd.dwVisibleMask = 0;
                pfd.dwDamageMask = 0;
                // ChoosePixelFormat returns the closest supported format index, or 0 on failure,
                // so the format granted may differ from the one requested, for example in depth
                // bits.
                int iFormat = Tao.Platform.Windows.Gdi.ChoosePixelFormat(HDC, ref pfd);

                if (iFormat == 0)
                {
                    return GetLastError();
                }


                //Set the isodouble pixel format for the window dc 
                // A window's pixel format can be set only once, so calling this again on the same
                // window fails.
                if (!Gdi.SetPixelFormat(HDC, iFormat, ref pfd))
                {
                    return GetLastError();
                }

                //create a new render context, make it current and return it. the
                //caller will have to manage this context: use it, delete it at
                //clean-up time
                refRC = Tao.Platform.Windows.Wgl.wglCreateContext(HDC);
                // wglCreateContext returns a null handle on failure.
                if (refRC == System.IntPtr.Zero)
                {
                    return GetLastError();

                }

                // Extension entry points can only be resolved while a context is current, so this
                // has to succeed before ReloadFunctions.
                if (!Tao.Platform.Windows.Wgl.wglMakeCurrent(HDC, refRC))
                {

                    uint ErrorCode = GetLastError();

                    Tao.Platform.Windows.Wgl.wglDeleteContext(refRC);
                    refRC = System.IntPtr.Zero;
                    return ErrorCode;
                }

                try
                {
                    // ReloadFunctions binds the extension entry points, and a swap interval of 0
                    // turns off vertical sync. If the extension is missing, the exception is
                    // caught here and the context is still reported as created.
                    Tao.Platform.Windows.Wgl.ReloadFunctions();

                    Tao.Platform.Windows.Wgl.wglSwapIntervalEXT(0);
                }
                catch
                {

                }


                // Zero is the Win32 success code, so callers can treat any non-zero return as an
                // error code.
                return 0;
            }

        }
    }
}
