using System;
using System.Collections.Generic;

namespace Braridor.Doc.BidDocument.Controls.Model
{
    /// <summary>
    /// 投标人员信息（文件包中的 tenderpersonnel）
    /// </summary>
    [Serializable]
    public class TenderPersonnelInformation
    {
        public TenderPersonnelInformation()
        {
            Personnels = new List<TenderPersonnel>();
        }

        /// <summary>
        /// 已加入投标文件的人员
        /// </summary>
        public List<TenderPersonnel> Personnels { get; set; }
    }

    /// <summary>
    /// 一名投标人员
    /// </summary>
    [Serializable]
    public class TenderPersonnel
    {
        public string Name { get; set; }
        public string IdCard { get; set; }
        public string Position { get; set; }
    }
}
