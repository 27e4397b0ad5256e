/*
 * Loads PredationInfo.txt into tb_PredationInfo records keyed by Index, where every one of the
 * twelve cells in a row is an integer. It keeps them in the PredationInfo dictionary and
 * tb_PredationInfo.Manager for the raw, count and lookup getters.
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

        protected virtual IEnumerator LoadPredationInfo(string basePath)
        {
            var filePath = Path.Combine(basePath, "PredationInfo.txt");

            var rowDatas = default(string[]);
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var d in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var cells = d.Value.Split('\t');
                // A row is rejected unless it splits into exactly twelve cells. The warning names
                // the file path and the row's one-based line in the file.
                if (cells.Length != 12) { Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, d.Index + 2); continue; }

                // Columns are read strictly by position, from cell 0 (Index) to cell 11
                // (EventIndex). The header line is skipped, not read, so reordering columns in the
                // file would put values into other fields.
                var data = new tb_PredationInfo
                {
                    Index = Parsing<int>(cells[0], int.Parse),
                    StageIndex = Parsing<int>(cells[1], int.Parse),
                    RadarType = Parsing<int>(cells[2], int.Parse),
                    StartRate = Parsing<int>(cells[3], int.Parse),
                    MaxRate = Parsing<int>(cells[4], int.Parse),
                    FailAddrate = Parsing<int>(cells[5], int.Parse),
                    HpCondition = Parsing<int>(cells[6], int.Parse),
                    CostIndex = Parsing<int>(cells[7], int.Parse),
                    CostCount = Parsing<int>(cells[8], int.Parse),
                    TicketIndex = Parsing<int>(cells[9], int.Parse),
                    TicketCount = Parsing<int>(cells[10], int.Parse),
                    EventIndex = Parsing<int>(cells[11], int.Parse)
                };

                data.PostProcess(cells);
				PredationInfo[data.Index] = data;
                tb_PredationInfo.Manager.Add(data.Index, data);
            }

            CompletedTableLoad("PredationInfo");
        }

        /// <summary>
        /// PredationInfo 전체 데이타를 가져옵니다. (<int, tb_PredationInfo>)
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, tb_PredationInfo> GetPredationInfoRaw()
        {
            return PredationInfo;
        }

        /// <summary>
        /// PredationInfo 데이타 개수를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public int GetPredationInfoCount()
        {
            return PredationInfo.Count;
        }

        /// <summary>
        /// PredationInfo 데이타를 가져옵니다.
        /// </summary>
        /// <param name="index">인덱스</param>
        /// <returns></returns>
        public tb_PredationInfo GetPredationInfo(int index)
        {
            // Returns null for an index that no stored row used.
            return PredationInfo.ContainsKey(index) ? PredationInfo[index] : null;
        }
    }
}
