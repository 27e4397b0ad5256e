/*
 * PostProcess turns DamageRatio from a percentage into a fraction, so 150 becomes 1.5.
 */
using UnityEngine;

namespace DorteTor.Data
{
    public class tb_StackBoostInfoEx : tb_StackBoostInfo
    {
        public float DamageRatio_Normalized;

        public override void PostProcess(string[] rawData)
        {
            //float 퍼센트 계산
            DamageRatio_Normalized = DamageRatio / 100.0f;
        }
    }
}
