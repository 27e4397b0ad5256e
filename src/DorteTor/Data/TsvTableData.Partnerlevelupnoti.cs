/*
 * Loads Partnerlevelupnoti.txt into tb_Partnerlevelupnoti records keyed by Index, each built from
 * a six-cell row in which one cell is kept as text. It stores them in the Partnerlevelupnoti
 * dictionary and tb_Partnerlevelupnoti.Manager for the getters that follow.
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

        protected virtual IEnumerator LoadPartnerlevelupnoti(string basePath)
        {
            var filePath = Path.Combine(basePath, "Partnerlevelupnoti.txt");

            var rowDatas = default(string[]);
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var d in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var cells = d.Value.Split('\t');
                // Six cells are required. Because NpcAni is raw text, a tab inside it would split
                // the row and fail this check.
                if (cells.Length != 6) { Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, d.Index + 2); continue; }

                // NpcAni, cell 2, is assigned straight from the split cell without going through
                // Parsing, so its text is stored without conversion. The other five cells are
                // parsed as integers.
                var data = new tb_Partnerlevelupnoti
                {
                    Index = Parsing<int>(cells[0], int.Parse),
                    StoryId = Parsing<int>(cells[1], int.Parse),
                    NpcAni = cells[2],
                    NpcFace = Parsing<int>(cells[3], int.Parse),
                    Minlevel = Parsing<int>(cells[4], int.Parse),
                    Maxlevel = Parsing<int>(cells[5], int.Parse)
                };

                data.PostProcess(cells);
				Partnerlevelupnoti[data.Index] = data;
                tb_Partnerlevelupnoti.Manager.Add(data.Index, data);
            }

            CompletedTableLoad("Partnerlevelupnoti");
        }

        /// <summary>
        /// Partnerlevelupnoti 전체 데이타를 가져옵니다. (<int, tb_Partnerlevelupnoti>)
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, tb_Partnerlevelupnoti> GetPartnerlevelupnotiRaw()
        {
            return Partnerlevelupnoti;
        }

        /// <summary>
        /// Partnerlevelupnoti 데이타 개수를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public int GetPartnerlevelupnotiCount()
        {
            return Partnerlevelupnoti.Count;
        }

        /// <summary>
        /// Partnerlevelupnoti 데이타를 가져옵니다.
        /// </summary>
        /// <param name="index">인덱스</param>
        /// <returns></returns>
        public tb_Partnerlevelupnoti GetPartnerlevelupnoti(int index)
        {
            // Null, not an exception, signals an index with no stored row.
            return Partnerlevelupnoti.ContainsKey(index) ? Partnerlevelupnoti[index] : null;
        }
    }
}
