/*
 * Maps Tools and RecordDayStatistics entities to the admin response DTOs. MemberList.Source ties
 * any configuration check to the source members, but the module loads its profiles with validation
 * turned off.
 */
using AutoMapper;
using QuaviNia.XTime.Tool.Tool;
using QuaviNia.XTime.Tool.Tool.Admin.Dtos;

namespace QuaviNia.XTime.Tool;
public class ToolAdminApplicationAutoMapperProfile:Profile
{
    public ToolAdminApplicationAutoMapperProfile()
    {
        CreateMap<Tools, ToolsCreateResponseDto>(MemberList.Source);
        CreateMap<Tools, ToolsPageDto>(MemberList.Source);
        CreateMap<Tools, ToolsDto>(MemberList.Source);
        CreateMap<Tools, ToolsUpdateResponseDto>(MemberList.Source);         
        CreateMap<RecordDayStatistics, RecordDayStatisticsCreateResponseDto>(MemberList.Source);

    }
}
