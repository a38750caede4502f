namespace Accreditation.Core.DtoMappers.Interfaces;

/// <summary>
/// Преобразование Model в Dto
/// </summary>
/// <typeparam name="T">Модель</typeparam>
/// <typeparam name="TDto">DTO</typeparam>
public interface IMapper<T, TDto>
{
    /// <summary>
    /// List overloads map each element in the given order.
    /// </summary>
    TDto MapToDto(T item);
    List<TDto> MapToDto(List<T> items);
    T MapToModel(TDto item);
    /// <summary>
    /// Copies DTO values onto an existing model instead of creating a new one.
    /// </summary>
    void MapToModel(TDto itemDto, T item);
    List<T> MapToModel(List<TDto> items);
}
