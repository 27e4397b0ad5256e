/*
 * Loads PartnerFishBowlAdd.txt from basePath into the PartnerFishBowlAdd dictionary and
 * tb_PartnerFishBowlAdd.Manager, one record per four-cell data row, and offers lookups over the
 * loaded dictionary. The loader follows the same sequence as the other loaders here: header skip,
 * column-count check, parse, post-process and store.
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

        protected virtual IEnumerator LoadPartnerFishBowlAdd(string basePath)
        {
            var filePath = Path.Combine(basePath, "PartnerFishBowlAdd.txt");

            var rowDatas = default(string[]);
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var d in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var cells = d.Value.Split('\t');
                if (cells.Length != 4) { Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, d.Index + 2); continue; }

                var data = new tb_PartnerFishBowlAdd
                {
                    Index = Parsing<int>(cells[0], int.Parse),
                    FishBowlId = Parsing<int>(cells[1], int.Parse),
                    AddFishId = Parsing<int>(cells[2], int.Parse),
                    AddPoint = Parsing<int>(cells[3], int.Parse)
                };

                data.PostProcess(cells);
				// The key is the parsed Index column, not the row position. A later row with the
				// same Index replaces the earlier one in this dictionary, so the count can be
				// lower than the number of data rows.
				PartnerFishBowlAdd[data.Index] = data;
                // The same record object is also registered with the type's Manager under the same
                // key, after the dictionary write.
                tb_PartnerFishBowlAdd.Manager.Add(data.Index, data);
            }

            CompletedTableLoad("PartnerFishBowlAdd");
        }

        /// <summary>
        /// PartnerFishBowlAdd 전체 데이타를 가져옵니다. (<int, tb_PartnerFishBowlAdd>)
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, tb_PartnerFishBowlAdd> GetPartnerFishBowlAddRaw()
        {
            return PartnerFishBowlAdd;
        }

        /// <summary>
        /// PartnerFishBowlAdd 데이타 개수를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public int GetPartnerFishBowlAddCount()
        {
            return PartnerFishBowlAdd.Count;
        }

        /// <summary>
        /// PartnerFishBowlAdd 데이타를 가져옵니다.
        /// </summary>
        /// <param name="index">인덱스</param>
        /// <returns></returns>
        public tb_PartnerFishBowlAdd GetPartnerFishBowlAdd(int index)
        {
            return PartnerFishBowlAdd.ContainsKey(index) ? PartnerFishBowlAdd[index] : null;
        }
    }
}
