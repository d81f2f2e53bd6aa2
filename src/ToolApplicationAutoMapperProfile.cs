/*
 * Defines how record entities and daily-statistics entities map to and from their DTOs. The stored
 * Record JSON string is deserialized into a string-to-object dictionary, which GetTodayStatistics
 * reads by key when it sums values.
 */
using AutoMapper;
using System.Collections.Generic;
using QuaviNia.XTime.Helper;
using QuaviNia.XTime.Tool.Tool;
using QuaviNia.XTime.Tool.Tool.App.Dtos;
using QuaviNia.XTime.Tool.Tool.Dtos;

namespace QuaviNia.XTime.Tool;
public class ToolApplicationAutoMapperProfile : Profile
{
    public ToolApplicationAutoMapperProfile()
    {
        CreateMap<RecordDatas, RecordDatasPageResponseDto>(MemberList.Source)
            .ForMember(x => x.Record, x => x.MapFrom(r => JsonHelper.Deserialize<Dictionary<string, object>>(r.Record)));
        CreateMap<RecordDatas, RecordDatasDto>(MemberList.Source)
            .ForMember(x => x.Record, x => x.MapFrom(r => JsonHelper.Deserialize<Dictionary<string, object>>(r.Record)));
        // This map uses AutoMapper's default destination member list, while the other maps here
        // name the source list.
        CreateMap<RecordDayStatistics, RecordDayStatisticsDto>();
        CreateMap<RecordDayStatisticsCreateDto, RecordDayStatistics>(MemberList.Source);
        CreateMap<RecordDayStatisticsUpdateDto, RecordDayStatistics>(MemberList.Source);

        CreateMap<RecordDayStatistics, RecordDayStatisticsPageResponseDto>(MemberList.Source);
    }
}
