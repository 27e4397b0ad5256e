/*
 * Loads Parts.txt, three cells per row, into tb_Parts records keyed by Index. It keeps them in the
 * Parts dictionary and tb_Parts.Manager and serves them through raw, count and lookup getters.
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

        protected virtual IEnumerator LoadParts(string basePath)
        {
            var filePath = Path.Combine(basePath, "Parts.txt");

            var rowDatas = default(string[]);
            yield return LoadData(filePath, result => rowDatas = result);

            foreach (var d in rowDatas.Skip(1).Select((v, i) => new { Index = i, Value = v }))
            {
                var cells = d.Value.Split('\t');
                if (cells.Length != 3) { Debug.LogWarningFormat("[Path: {0}, Row: {1}] 잘못된 데이타로 읽을 수 없습니다.", filePath, d.Index + 2); continue; }

                // Name, cell 1, is stored as raw text, while Index and Type go through Parsing
                // with int.Parse.
                var data = new tb_Parts
                {
                    Index = Parsing<int>(cells[0], int.Parse),
                    Name = cells[1],
                    Type = Parsing<int>(cells[2], int.Parse)
                };

                data.PostProcess(cells);
				Parts[data.Index] = data;
                tb_Parts.Manager.Add(data.Index, data);
            }

            CompletedTableLoad("Parts");
        }

        /// <summary>
        /// Parts 전체 데이타를 가져옵니다. (<int, tb_Parts>)
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, tb_Parts> GetPartsRaw()
        {
            // Hands out the live Parts dictionary, so the count getter and lookups reflect any
            // change a caller makes to it.
            return Parts;
        }

        /// <summary>
        /// Parts 데이타 개수를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public int GetPartsCount()
        {
            return Parts.Count;
        }

        /// <summary>
        /// Parts 데이타를 가져옵니다.
        /// </summary>
        /// <param name="index">인덱스</param>
        /// <returns></returns>
        public tb_Parts GetParts(int index)
        {
            return Parts.ContainsKey(index) ? Parts[index] : null;
        }
    }
}
