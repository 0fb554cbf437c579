/*
 * Common base for the serializable models. The non-generic part holds a soft-delete flag, a row
 * Guid, a change date and an EntityState, and BaseModel<TId> adds a typed Id. The copy
 * constructors take values from any IBaseModel.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace EVLALIX.Library.SystemModels
{
    [Serializable]
    [DataContract]
    public abstract class BaseModel<TId> : BaseModel, IBaseModel<TId>
    {
        public BaseModel()
        {
        }

        /// <summary>
        /// rowguid stays Guid.Empty here; only the two-argument form sets both.
        /// </summary>
        public BaseModel(TId Id)
        {
            this.Id = Id;
        }

        public BaseModel(TId Id, Guid rowguid) : base(rowguid)
        {
            this.Id = Id;
        }

        /// <summary>
        /// Copies Id after the base copy, which takes IsDeleted and rowguid; ChangeDate and
        /// EntityState are not copied and keep their defaults.
        /// </summary>
        public BaseModel(IBaseModel<TId> model) : base(model)
        {
            Id = model.Id;
        }

        [DataMember]
        [DisplayName("Идентификатор")]
        public TId Id { get; set; }
    }

    [Serializable]
    [DataContract]
    public abstract class BaseModel : IBaseModel
    {
        public BaseModel()
        {
        }

        public BaseModel(Guid rowguid)
        {
            this.rowguid = rowguid;
        }

        public BaseModel(IBaseModel model)
        {
            IsDeleted = model.IsDeleted;
            rowguid = model.rowguid;
        }

        [DataMember]
        [DisplayName("Удален")]
        public bool IsDeleted { get; internal set; }

        /// <summary>
        /// Browsable(false) hides rowguid and ChangeDate from property grids while keeping them in
        /// the data contract.
        /// </summary>
        [DataMember]
        [Browsable(false)]
        public Guid rowguid { get; set; }

        [DataMember]
        [Browsable(false)]
        public DateTime ChangeDate { get; set; }

        [DataMember]
        public EntityState EntityState { get; set; }
    }
}
