// Stand-in for ootii's NumberHelper: the shared random number source.
using System;

namespace com.ootii.Helpers
{
    public static class NumberHelper
    {
        public static readonly Random Randomizer = new Random();
    }
}
