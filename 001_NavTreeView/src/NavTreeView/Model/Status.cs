namespace NavTreeView.Model
{
    /// <summary>
    /// Values of NavTreeItem.Status. A disabled node cannot be chosen.
    /// </summary>
    public static class Status
    {
        public const int Disable = 0;
    }
}
