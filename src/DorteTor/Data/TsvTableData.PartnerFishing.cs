/*
 * Loads PartnerFishing.txt rows into tb_PartnerFishing records keyed by Index and keeps them in
 * the PartnerFishing dictionary and in tb_PartnerFishing.Manager. It exposes raw, count and
 * single-record access over the dictionary. Each row must have five cells, and one of them holds a
 * list rather than a single number.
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

        protected virtual IEnumerator LoadPartnerFishing(string basePath)
        {
            var filePath = Path.Combine(basePath, "PartnerFishing.txt");

            var rowDatas = default(string[]);
            // rowDatas starts as null and is set only by this callback. The loop below relies on
            // LoadData having delivered the lines by the time the yield resumes.
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var d in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var cells = d.Value.Split('\t');
                if (cells.Length != 5) { Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, d.Index + 2); continue; }

                var data = new tb_PartnerFishing
                {
                    Index = Parsing<int>(cells[0], int.Parse),
                    StageIndex = Parsing<int>(cells[1], int.Parse),
                    FishId = ParsingList<int>(cells[2], int.Parse),
                    MaxHookMultiple = Parsing<int>(cells[3], int.Parse),
                    RatioAdd = Parsing<int>(cells[4], int.Parse)
                };

                data.PostProcess(cells);
				PartnerFishing[data.Index] = data;
                tb_PartnerFishing.Manager.Add(data.Index, data);
            }

            CompletedTableLoad("PartnerFishing");
        }

        /// <summary>
        /// PartnerFishing 전체 데이타를 가져옵니다. (<int, tb_PartnerFishing>)
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, tb_PartnerFishing> GetPartnerFishingRaw()
        {
            // Returns the dictionary instance itself, not a copy, so changes a caller makes to it
            // are seen by the count and lookup getters too.
            return PartnerFishing;
        }

        /// <summary>
        /// PartnerFishing 데이타 개수를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public int GetPartnerFishingCount()
        {
            return PartnerFishing.Count;
        }

        /// <summary>
        /// PartnerFishing 데이타를 가져옵니다.
        /// </summary>
        /// <param name="index">인덱스</param>
        /// <returns></returns>
        public tb_PartnerFishing GetPartnerFishing(int index)
        {
            return PartnerFishing.ContainsKey(index) ? PartnerFishing[index] : null;
        }
    }
}
