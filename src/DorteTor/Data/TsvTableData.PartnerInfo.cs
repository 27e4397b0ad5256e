/*
 * Loads PartnerInfo.txt, where every data row has four integer cells, into tb_PartnerInfo records.
 * They are stored by Index in the PartnerInfo dictionary and in tb_PartnerInfo.Manager, and the
 * getters then read the dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    public partial class TsvTableData
    {

        protected virtual IEnumerator LoadPartnerInfo(string basePath)
        {
            var filePath = Path.Combine(basePath, "PartnerInfo.txt");

            var rowDatas = default(string[]);
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var d in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var cells = d.Value.Split('\t');
                if (cells.Length != 4) { Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, d.Index + 2); continue; }

                var data = new tb_PartnerInfo
                {
                    Index = Parsing<int>(cells[0], int.Parse),
                    PartnerMatch = Parsing<int>(cells[1], int.Parse),
                    InfoType = Parsing<int>(cells[2], int.Parse),
                    PartnerLvCond = Parsing<int>(cells[3], int.Parse)
                };

                // PostProcess is handed the raw cells after every typed field has been set and
                // before the record is stored anywhere.
                data.PostProcess(cells);
				PartnerInfo[data.Index] = data;
                tb_PartnerInfo.Manager.Add(data.Index, data);
            }

            // Reported by table name once every data row has been either stored or skipped.
            CompletedTableLoad("PartnerInfo");
        }

        /// <summary>
        /// PartnerInfo 전체 데이타를 가져옵니다. (<int, tb_PartnerInfo>)
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, tb_PartnerInfo> GetPartnerInfoRaw()
        {
            return PartnerInfo;
        }

        /// <summary>
        /// PartnerInfo 데이타 개수를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public int GetPartnerInfoCount()
        {
            return PartnerInfo.Count;
        }

        /// <summary>
        /// PartnerInfo 데이타를 가져옵니다.
        /// </summary>
        /// <param name="index">인덱스</param>
        /// <returns></returns>
        public tb_PartnerInfo GetPartnerInfo(int index)
        {
            // ContainsKey is checked first, so an unknown index yields null instead of the
            // KeyNotFoundException the indexer alone would throw. Callers must handle null.
            return PartnerInfo.ContainsKey(index) ? PartnerInfo[index] : null;
        }
    }
}
