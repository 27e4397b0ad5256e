/*
 * Loads Pool.txt into tb_Pool records keyed by Index, each from a nine-cell row that mixes text
 * and integer cells. It keeps them in the Pool dictionary and tb_Pool.Manager for the getters
 * below.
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

        protected virtual IEnumerator LoadPool(string basePath)
        {
            var filePath = Path.Combine(basePath, "Pool.txt");

            var rowDatas = default(string[]);
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var d in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var cells = d.Value.Split('\t');
                if (cells.Length != 9) { Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, d.Index + 2); continue; }

                // Cells 1, 2, 3 and 8 (Category, Path, PrefabName, ParentName) are kept as raw
                // text, and cells 4 to 7 are integers. Path here names the record's member, while
                // the Path in Path.Combine above resolves to System.IO.Path.
                var data = new tb_Pool
                {
                    Index = Parsing<int>(cells[0], int.Parse),
                    Category = cells[1],
                    Path = cells[2],
                    PrefabName = cells[3],
                    PreloadAmount = Parsing<int>(cells[4], int.Parse),
                    LimitInstances = Parsing<int>(cells[5], int.Parse),
                    LimitAmount = Parsing<int>(cells[6], int.Parse),
                    LimitFIFO = Parsing<int>(cells[7], int.Parse),
                    ParentName = cells[8]
                };

                data.PostProcess(cells);
				// Later rows with a repeated Index replace earlier ones in this dictionary.
				Pool[data.Index] = data;
                tb_Pool.Manager.Add(data.Index, data);
            }

            CompletedTableLoad("Pool");
        }

        /// <summary>
        /// Pool 전체 데이타를 가져옵니다. (<int, tb_Pool>)
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, tb_Pool> GetPoolRaw()
        {
            return Pool;
        }

        /// <summary>
        /// Pool 데이타 개수를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public int GetPoolCount()
        {
            return Pool.Count;
        }

        /// <summary>
        /// Pool 데이타를 가져옵니다.
        /// </summary>
        /// <param name="index">인덱스</param>
        /// <returns></returns>
        public tb_Pool GetPool(int index)
        {
            return Pool.ContainsKey(index) ? Pool[index] : null;
        }
    }
}
