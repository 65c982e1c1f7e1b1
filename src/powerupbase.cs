namespace Arkanoid
{
    using System.Collections;

    /// <summary>
    /// Die PowerupBase Klasse beschreibt die Basisklasse für jedes Bonus-Objekt 
    /// im Spiel. Bonus-Objekte fallen nach unten und können vom Schläger (Shuttle) 
    /// aufgefangen werden. 
    /// </summary>
    public abstract class PowerupBase
    {
        // Position
        protected int mType;
        protected Vector3 mPosition;

        public abstract bool Update(double elapsedSeconds, Shuttle shuttle, ArrayList balls, PowerupManager manager);
        public abstract void Render();

        protected double mDuration = 10.0;
        protected int[] mSize = new int[]{10,10,10};
        protected float mDropSpeed = 70.0f;

        /// <summary>
        /// Standard Konstruktor
        /// </summary>
        /// <param name="position">Position des neuen Objektes</param>
        /// <param name="type">Typ des neuen Objektes</param>
        public PowerupBase(Vector3 position, int type) 
        {
            // Die Parameter übernehmen
            this.mPosition = position;
            this.mType = type;
        }

        /// <summary>
        /// A position of exactly 0 already counts as reaching the bottom.
        /// </summary>
        protected virtual bool CollideWithGameFieldBottom() 
        {
            // Wenn y <= 0 kommt es zur Kollision
            if (this.mPosition.y <= 0)
                return true;
            else
                return false;
        }

        protected virtual bool CollideWithShuttle(Shuttle shuttle) 
        {
            // Breite und Höhe des Shuttles
            int w = shuttle.mShuttleSize[0];
            int h = shuttle.mShuttleSize[1];

            // Only the item's x is tested, not its mSize, and both edges are exclusive. With
            // CurrentPos 100 and width 60, x strictly between 100 and 160 hits, while 100 and 160
            // miss. There is no lower bound on y, so an item already below 0 still counts.
            if (this.mPosition.y < h && this.mPosition.x > shuttle.CurrentPos && this.mPosition.x < shuttle.CurrentPos + w) 
                return true;

            return false;
        }
    }
}
