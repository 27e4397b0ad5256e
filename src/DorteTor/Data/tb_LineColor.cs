using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// The start and end colours of a fishing line as hex strings. This type has no static store.
    /// </summary>
    [System.Serializable]
    public class tb_LineColor: BaseTable
    {
        public int Index;					//인덱스
		public string StartHexColor;					//시작 색상
		public string EndHexColor;					//끝 색상
    }
}
