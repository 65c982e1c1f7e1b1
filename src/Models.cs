/*
 * Loads each named 3DS model from the model folder into an OpenGL display list and renders one by
 * enum value. Models are added in modelNames order, so each Model's integer value is its list
 * index; load before rendering.
 */
using System.Collections.Generic;

namespace Arkanoid

{
    public class Models
    {
        public readonly string[] modelNames = { "PU_DestroyerBall", "PU_Money", "Truck" };

        public enum Model
        {
            PU_DestroyerBall,
            PU_Money,
            Truck
        }

        IList<Model3DS> models = new List<Model3DS>();

        public Models()
        { }

        public void LoadIntoOpenGL()
        {
            foreach (string name in modelNames)
            {
                Model3DS model = new Model3DS();
                model.Load(Globals.ModelBasePath + name + ".3ds");
                model.CreateDisplayList();

                this.models.Add(model);
            }
        }

        public void Render(Model model)
        {
            models[(int)model].Render();
        }
    }
}
