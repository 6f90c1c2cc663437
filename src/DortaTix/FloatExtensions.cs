using System;

namespace DortaTix
{
    public static class FloatExtensions
    {
        /// <summary>
        /// "-" below zero, otherwise "+", so zero reads "+".
        /// </summary>
        public static string SignString(this float value)
        {
            return value < 0 ? "-" : "+";
        }

        public static float AbsValue(this float value)
        {
            return Math.Abs(value);
        }
    }
}
