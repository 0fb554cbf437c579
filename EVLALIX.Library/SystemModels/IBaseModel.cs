using System;

namespace EVLALIX.Library.SystemModels
{
    /// <summary>
    /// Common tracking fields of a model or an entity.
    /// </summary>
    public interface IBaseModel
    {
        bool IsDeleted { get; }

        Guid rowguid { get; }

        DateTime ChangeDate { get; }
    }

    public interface IBaseModel<TId> : IBaseModel
    {
        TId Id { get; }
    }
}
