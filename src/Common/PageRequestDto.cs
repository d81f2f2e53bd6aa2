namespace QuaviNia.XTime.Common;

public class PageRequestDto
{
    /// <summary>
    /// The page, counted from 1.
    /// </summary>
    public int PageIndex { get; set; } = 1;

    public int PageSize { get; set; } = 10;

    public int GetSkipCount()
    {
        return (PageIndex - 1) * PageSize;
    }
}
