/*
 * Status marks a row as normal or deleted, and ToolType gives the kind of tool.
 */
namespace QuaviNia.XTime
{
    public enum Status
    {
        Normal = 1,
        Deleted = 2
    }
}

namespace QuaviNia.XTime.Tool.Enum
{
    public enum ToolType
    {
        OneParamRecord = 1,
        TwoParamRecord = 2,
        Form = 3,
        Video = 4
    }
}
