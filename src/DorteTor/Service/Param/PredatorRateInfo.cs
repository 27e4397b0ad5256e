/*
 * Carries two integer rate values, rate_0 and rate_1, as a serializable pair.
 */
using System;

namespace DorteTor.Service.Param
{
    [Serializable]
    public class PredatorRateInfo
    {
        public int  rate_0;
        public int rate_1;
    }
}
