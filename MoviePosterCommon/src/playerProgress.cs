/*
 * Holds one snapshot of a player's progress through a file, with its times kept as strings. The
 * constructor sets five fields; timeRemaining and duration stay null until they are assigned.
 */
using System;

namespace MoviePosterCommon
{
    public class playerProgress
    {
        public string finishTime { get; set; }
        public string startTime { get; set; }
        public double progress { get; set; }
        public string time { get; set; }
        public string timeRemaining { get; set; }
        public string duration { get; set; }
        public string file { get; set; }

        public playerProgress (double Progress, string StartTime, string FinishTime, string Time, string File)
        {
            this.progress = Progress;
            this.startTime = StartTime;
            this.finishTime = FinishTime;
            this.time = Time;
            this.file = File;

        }

        /// <summary>
        /// Compares all seven fields, the strings by value and progress by exact double equality. p
        /// must not be null, because p.file is read first.
        /// </summary>
        public bool equals(playerProgress p)
        {
            if (p.file != this.file) { return false; }
            if (p.progress != this.progress) { return false; }
            if (p.time != this.time) { return false; }
            if (p.startTime != this.startTime) { return false; }
            if (p.finishTime != this.finishTime) { return false; }
            if (p.timeRemaining != this.timeRemaining) { return false; }
            if (p.duration != this.duration) { return false; }
            return true;
        }
    }
}
