/*
 * Profiles a frame with a fixed pool of ten named slots. Init must fill the pool first. Then, each
 * frame, ResetAll rewinds the slot index, Start stores the start time, and each Record call fills
 * the next slot with the milliseconds elapsed since that Start, so the times are cumulative rather
 * than per section. Each slot keeps a rolling average of its last 20 times and a peak average, and
 * Draw renders these as bars and labels.
 */
#region Using Directives

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

#endregion


namespace GarveNo
{
    public class Timer
    {
        private const int maxTimers = 10;
        private const int averageMax = 20;
        private const int kiMaximumTimeResetMax = 200;

        /// <summary>
        /// Slots are reused by position each frame, so the nth Record call after ResetAll always
        /// updates slot n.
        /// </summary>
        public static Timer[] timers = new Timer[maxTimers];

        private static int index = 0;
        private int[] timeHistory = new int[averageMax];
        private int countTimed;
        private int lastTimesIndex;
        private string name;
        private float maximumAverageTime;
        private int maximumTimeResetCount;

        private int time;
        private float averageTime;

        /// <summary>
        /// Shared by all slots; Record never changes it.
        /// </summary>
        private static int startTime;

        public static void Init()
        {
            for (int thisTimer = 0; thisTimer < maxTimers; ++thisTimer)
            {
                timers[thisTimer] = new Timer();
            }
        }

        public static void ResetAll()
        {
            index = 0;
        }

        public Timer()
        {
        }

        public static void Start()
        {
            startTime = BraroVia.MilliSecs();
        }

        public static void Record(string name)
        {
            Timer thisTimer = timers[index];

            thisTimer.name = name;
            thisTimer.time = BraroVia.MilliSecs() - startTime;

            // timeHistory is a ring of averageMax entries that wraps back to 0 once it is full.
            thisTimer.timeHistory[thisTimer.lastTimesIndex++] = thisTimer.time;
            if (thisTimer.lastTimesIndex == averageMax)
                thisTimer.lastTimesIndex = 0;

            ++thisTimer.countTimed;

            // Until the ring has wrapped, only the filled entries from 0 upward are averaged:
            // after records of 4, 6 and 8 ms the average is 18 / 3 = 6 ms.
            int maxForAverageCalc = thisTimer.countTimed;
            if (maxForAverageCalc > averageMax)
                maxForAverageCalc = averageMax;

            int averageTotal = 0;
            for (int i = 0; i < maxForAverageCalc; ++i)
                averageTotal += thisTimer.timeHistory[i];

            thisTimer.averageTime = (averageTotal * 1.0f) / (1.0f * maxForAverageCalc);
            if (thisTimer.averageTime > thisTimer.maximumAverageTime)
                thisTimer.maximumAverageTime = thisTimer.averageTime;

            // The peak is reset to the current average every 200 records, so an old spike stops
            // showing.
            ++thisTimer.maximumTimeResetCount;
            if (thisTimer.maximumTimeResetCount == kiMaximumTimeResetMax)
            {
                thisTimer.maximumTimeResetCount = 0;
                thisTimer.maximumAverageTime = thisTimer.averageTime;
            }

            ++index;
        }

        /// <summary>
        /// Draws one row per recorded slot, plus a total row below them. Rows are 28 pixels apart
        /// starting at Y = 200, with 10 pixels per millisecond: a white tick marks the peak
        /// average, a red bar shows the current average, and the label sits 16 pixels above. For
        /// example, an average of 2.5 ms gives a 25-pixel bar starting at X = 100.
        /// </summary>
        public static void Draw()
        {
            float totalTime = 0.0f;
            int barStart = 100;
            int Y = 200;
            int barY = 0;
            int barHeight = 10;
            int multiplyFactor = 10;

            //Draw timebars
            Graphics.SetScale(1, 1);

            Graphics.SetColor(Color.White);
            for (int i = 0; i < index; ++i)
            {
                if (timers[i].name != null)
                {
                    barY = Y + (i * ((barHeight + 4) * 2));

                    Graphics.DrawLine(barStart + (timers[i].maximumAverageTime * multiplyFactor), barY, barStart + (timers[i].maximumAverageTime * multiplyFactor), barY + barHeight);
                    
                    totalTime += timers[i].averageTime;
                }
            }

            barY = Y + (index * ((barHeight + 4) * 2));
            // The total row's white tick uses the sum of the current averages, since no peak is
            // tracked for the total.
            Graphics.DrawLine(barStart + (totalTime * multiplyFactor), barY, barStart + (totalTime * multiplyFactor), barY + barHeight);

            Graphics.SetColor(Color.Red);
            for (int i = 0; i < index; ++i)
            {
                if (timers[i].name != null)
                {
                    barY = Y + (i * ((barHeight + 4) * 2));

                    Graphics.DrawRect(barStart, barY, timers[i].averageTime * multiplyFactor, barHeight);
                }
            }

            barY = Y + (index * ((barHeight + 4) * 2));
            Graphics.DrawRect(barStart, barY, totalTime * multiplyFactor, barHeight);

            //Draw times
            Graphics.SetColor(Color.White);
            for (int i = 0; i < index; ++i)
            {
                if (timers[i].name != null)
                {
                    barY = Y + (i * ((barHeight + 4) * 2)) - 16;
                    string text = timers[i].name + ": " + timers[i].averageTime + "ms";

                    Graphics.DrawText(ref text, barStart, barY);
                }
            }

            barY = Y + (index * ((barHeight + 4) * 2)) - 16;
            string text2 = "Total: " + totalTime + "ms";
            Graphics.DrawText(ref text2, barStart, barY);
        }       
    }
}
