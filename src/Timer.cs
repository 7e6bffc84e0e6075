/*
 * Counts a span down once per frame. StartTimer clamps a negative span to zero and runs only for a
 * positive one. Update subtracts each frame's deltaTime and stops at exactly zero. TimeLeft
 * formats what remains.
 */
using System;
using UnityEngine;

namespace Midelio
{
    /// <summary>
    /// Counts a time span down to zero, frame by frame; the UI shows TimeLeft.
    /// </summary>
    public class Timer : MonoBehaviour
    {
        private TimeSpan _left = TimeSpan.Zero;
        private bool _running;

        public string TimeLeft
        {
            get
            {
                // Whole hours come from TotalHours, so 26 hours left shows 26:00:00 rather than
                // wrapping to 02:00:00.
                return string.Format("{0:00}:{1:00}:{2:00}", (int)_left.TotalHours, _left.Minutes, _left.Seconds);
            }
        }

        public void StartTimer(TimeSpan left)
        {
            _left = left < TimeSpan.Zero ? TimeSpan.Zero : left;
            _running = _left > TimeSpan.Zero;
        }

        void Update()
        {
            if (!_running)
                return;

            _left -= TimeSpan.FromSeconds(Time.deltaTime);
            if (_left <= TimeSpan.Zero)
            {
                _left = TimeSpan.Zero;
                _running = false;
            }
        }
    }
}
