/*
 * Loads the PartnerFishBowl table from a tab-separated text file under basePath and serves its
 * records by integer key. LoadPartnerFishBowl is a coroutine: it yields on LoadData to get the
 * file's lines and turns each valid row into a tb_PartnerFishBowl. Each record goes into the
 * PartnerFishBowl dictionary and into tb_PartnerFishBowl.Manager, and then CompletedTableLoad is
 * signalled. The getters read that dictionary afterwards.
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

        protected virtual IEnumerator LoadPartnerFishBowl(string basePath)
        {
            var filePath = Path.Combine(basePath, "PartnerFishBowl.txt");

            var rowDatas = default(string[]);
            yield return LoadData(filePath, result => rowDatas = result);

            // Skip(1) drops the header line, so i counts data rows from zero. The warning adds 2
            // to give the file's one-based line, e.g. the first data row (i = 0) is reported as
            // row 2.
            foreach (var d in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var cells = d.Value.Split('\t');
                // Only rows with exactly nine tab-separated cells are parsed. A blank line or a
                // trailing tab changes the count, so such a row is logged and skipped rather than
                // parsed.
                if (cells.Length != 9) { Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, d.Index + 2); continue; }

                var data = new tb_PartnerFishBowl
                {
                    Index = Parsing<int>(cells[0], int.Parse),
                    FishBowlId = Parsing<int>(cells[1], int.Parse),
                    ResourceId = Parsing<int>(cells[2], int.Parse),
                    MatchPartner = Parsing<int>(cells[3], int.Parse),
                    FishbowlModel = Parsing<int>(cells[4], int.Parse),
                    CondFishPoint = Parsing<int>(cells[5], int.Parse),
                    DropTypeMatch = Parsing<int>(cells[6], int.Parse),
                    LvMin = Parsing<int>(cells[7], int.Parse),
                    LvMax = Parsing<int>(cells[8], int.Parse)
                };

                data.PostProcess(cells);
				PartnerFishBowl[data.Index] = data;
                tb_PartnerFishBowl.Manager.Add(data.Index, data);
            }

            CompletedTableLoad("PartnerFishBowl");
        }

        /// <summary>
        /// PartnerFishBowl 전체 데이타를 가져옵니다. (<int, tb_PartnerFishBowl>)
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, tb_PartnerFishBowl> GetPartnerFishBowlRaw()
        {
            return PartnerFishBowl;
        }

        /// <summary>
        /// PartnerFishBowl 데이타 개수를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public int GetPartnerFishBowlCount()
        {
            return PartnerFishBowl.Count;
        }

        /// <summary>
        /// PartnerFishBowl 데이타를 가져옵니다.
        /// </summary>
        /// <param name="index">인덱스</param>
        /// <returns></returns>
        public tb_PartnerFishBowl GetPartnerFishBowl(int index)
        {
            return PartnerFishBowl.ContainsKey(index) ? PartnerFishBowl[index] : null;
        }
    }
}
