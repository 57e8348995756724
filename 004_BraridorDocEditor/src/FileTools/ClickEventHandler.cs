using System;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// 工具页请求关闭（返回）时通知宿主
    /// </summary>
    public delegate void ClickEventHandler(object sender, EventArgs e);
}
