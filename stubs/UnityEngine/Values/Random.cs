// Stand-in for Unity: Random.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Values come from an unseeded System.Random, so they follow neither Unity's own generator
        /// nor any seed set through Unity's Random.InitState, which this stub lacks.
        /// </summary>
        static System.Random rng = new System.Random();
        public static int Range(int min, int max) => max > min ? min + rng.Next(max - min) : min;
    }
}
