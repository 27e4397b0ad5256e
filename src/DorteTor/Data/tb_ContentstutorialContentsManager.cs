using System.Collections.Generic;
using System.Linq;

namespace DorteTor.Data
{
    public class tb_ContentstutorialContentsManager : Dictionary<int, tb_ContentstutorialContents>
    {
        /// <summary>
        /// The story steps of one contents tutorial, in table order.
        /// </summary>
        public List<tb_ContentstutorialContents> GetContents(int contentsType)
        {
            return this.Values.Where(x => x.ContentsType == contentsType).ToList();
        }
    }
}
