/*
 * Maps Tools entities to the public page and detail DTOs, which come from the Public.Dtos
 * namespace and not from the admin one.
 */
using AutoMapper;
using QuaviNia.XTime.Tool.Tool;
using QuaviNia.XTime.Tool.Tool.Public.Dtos;

namespace QuaviNia.XTime.Tool;
public class ToolPublicApplicationAutoMapperProfile:Profile
{
    public ToolPublicApplicationAutoMapperProfile()
    {
        CreateMap<Tools, ToolsPageDto>(MemberList.Source);
        CreateMap<Tools, ToolsDto>(MemberList.Source);
    }
}
