namespace Arkanoid
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Der HiPerfTimer wird benutzt, um einen hochgenauen Zeitmesser zu bekommen.
    /// Diese Klasse kommt hauptsächlich beim FPS Counter zum Einsatz. Ansonsten wird meistens
    /// das Framework bereitgestellt, welches allerdings auch für die Ermittlung der FPS 
    /// verwendet wird.
    /// </summary>
    public class HiPerfTimer
    {
        /// <summary>
        /// Ticks per second of the performance counter, read once in the constructor.
        /// </summary>
        private long freq;
        private double freqReziproke;
        private double mMeasurepoint;

        // Diese C# Syntax kapselt installierten %Unmanaged Code.Unmanaged Code muss als %Static deklariert werden. Die Idee ist, den Aufruf zu hijacken
        // und um diese Gegebenheit zu benutzen, um die Entwarnung auf das 
        // Betriebssystem zur überlassen, welches dieses verfügbar macht.
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(
            out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(
            out long lpFrequency);

        /// <summary>
        /// Erstellt eine Instanz eines hochgenauen Zeitmessgerätes.
        /// </summary>
        public HiPerfTimer()
        {
            // Die Frequenz wird in Ticks pro Sekunde angegeben. Sie übernimmt den 
            // Parameter frequency bei Erfolg, ansonsten wird eine Win32Exception geworfen
            if (QueryPerformanceFrequency(out this.freq) == false)
            {
                // Frequenz nicht gegeben
                throw new Win32Exception();
            }

            // Stored as a reciprocal so each reading is a multiplication instead of a division. At
            // 10,000,000 ticks per second this is about 1e-7 seconds per tick.
            this.freqReziproke = 1f / this.freq;
        }

        /// <summary>
        /// Holt die aktuelle Zeit
        /// </summary>
        public double GetCurrentTime
        {
            get
            {
                // Bezieht sich auf den aktuellen Zeitstempel
                long time;

                // The counter origin is arbitrary, so the result only means something as the
                // difference between two readings.
                QueryPerformanceCounter(out time);

                // Sekunden als Rückgabewert
            	return (time * this.freqReziproke);
            }
        }

        /// <summary>
        /// Holt die verstrichenen Sekunden
        /// </summary>
        public double GetElapsedSeconds
        {
            // Each read moves the measure point, so it returns the time since the previous read.
            // The first read measures from zero and returns the whole counter time, not a frame
            // length. Two callers sharing one instance split the interval between them.
            get
            {
                // Aktuellen Zeitstempel holen
                double AktuellerZeitstempel = this.GetCurrentTime;
                
                // Zeitstempel berechnen
                double ElapsedTime = AktuellerZeitstempel - this.mMeasurepoint;

                // Alten Zeitstempel speichern
                this.mMeasurepoint = AktuellerZeitstempel;

                // Rückgabe des errechneten Zeitstempels
                return (ElapsedTime);
            }
        }
    }
}
