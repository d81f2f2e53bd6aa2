/*
 * Two business errors with fixed codes, each naming the faulty or missing item; the exception
 * filter answers both with status 400.
 */
using Volo.Abp;

namespace QuaviNia.XTime.Tool.Exceptions;

public class ParameterValueErrorException(string name)
    : BusinessException("Tool:ParameterValueError", $"The value of {name} is not valid.");

public class DataNotExistsErrorException(string name)
    : BusinessException("Tool:DataNotExistsError", $"No data exists for {name}.");
