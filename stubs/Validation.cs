// Stand-in for the ABP package Volo.Abp.Validation (not served here): called members only.
namespace Volo.Abp.Validation;

public class AbpValidationException(string message) : AbpException(message);
