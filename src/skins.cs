namespace Arkanoid
{
    using System;
    using System.Collections;
    using System.IO;

    /// <summary>
    /// Der Skins Klasse kann im wahrsten Sinne des Wortes als eine Container Klasse 
    /// bezeichnet werden, die von sich aus alle Texturen für die Skins, also für das gesammte 
    /// Erscheinungsbild des Spiel enthält. 
    /// </summary>
    public class Skins
    {
        /// <summary>
        /// Liste aller verfügbaren Skins
        /// </summary>
        public ArrayList skinnames = new ArrayList();
        
        // Liste aller geladenen Skins
        private Hashtable skins = new Hashtable();
    
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public Skins() 
        {
            // Liste der Skins im Skin-Verzeichnis holen
            // Namen normalisieren
            foreach (string path in Directory.GetDirectories(Globals.SkinBasePath))
                this.skinnames.Add(path.Remove(0, Globals.SkinBasePath.Length));
        }

        /// <summary>
        /// Entlädt alle geladenen Skin-Texturen. Um den Skin Manager wieder nutzen zu können
        /// muss er "reinitialisiert" werden.
        /// </summary>
        public void UnloadSkins()
        {
            // Only skins that were actually loaded are disposed. The names in skinnames stay.
            foreach(Skin skin in this.skins.Values)
                ((IDisposable) skin).Dispose();

            // With a fresh table, the next indexer access builds the skin again.
            this.skins = new Hashtable();
        }

        /// <summary>
        /// Liefert einen Skin zurück. Der Name des zurückzuliefernden Skin mußt kleingeschrieben
        /// sein, und einen Eintrag in skinnames haben, ansonsten wird NULL zurückgeliefert 
        /// </summary>
        public Skin this[string name]
        {
            get
            {
                // Lookup is exact and case-sensitive, so the name must match the directory name as
                // cut in the constructor.
                if (this.skins.ContainsKey(name))
                {
                    return (Skin) this.skins[name];
                }
                else if (this.skinnames.Contains(name))
                {
                    // Skins are created on first request and then cached. The path rebuilds the
                    // directory the name was cut from.
                    Skin skin = new Skin(Globals.SkinBasePath + name);
                    this.skins.Add(name, skin);
                    return skin;
                }
                else
                {
                    // Unknown names return null, so callers must check before use.
                    return null;
                }
            }
        }
    }
}
