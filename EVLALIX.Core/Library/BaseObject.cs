/*
 * Base classes for the domain entities. The non-generic BaseObject gives each entity a soft-delete
 * flag, plus a change timestamp and a rowguid that are both set on construction. It also offers
 * deep cloning through a data-contract round trip. BaseObject<TId> adds a typed Id that only its
 * constructors can set.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using EVLALIX.Library.SystemModels;

namespace EVLALIX.Core.Library
{
    /// <summary>
    ///     Базовый класс доменных сущностей
    /// </summary>
    /// <typeparam name="TId"></typeparam>
    public abstract class BaseObject<TId> : BaseObject, IBaseModel<TId>
    {
        protected BaseObject()
        {
        }

        protected BaseObject(TId Id)
        {
            this.Id = Id;
            ChangeDate = DateTime.Now;
        }

        protected BaseObject(BaseModel<TId> basemodel)
        {
            // Only the Id is copied from the model; ChangeDate and rowguid keep the fresh values
            // the base constructor gave.
            Id = basemodel.Id;
        }

        public IBaseModel<TId> GetBaseModel()
        {
            return this;
        }

        public TId Id { get; private set; }
    }

    /// <summary>
    ///     Базовая абстрактная сущность
    /// </summary>
    [Serializable]
    public abstract class BaseObject : ICloneable, IBaseModel
    {
    protected BaseObject()
        {
            ChangeDate = DateTime.Now;
            rowguid = Guid.NewGuid();
        }

        public IBaseModel GetBaseModel()
        {
            return this;
        }

        public void SetRowGuid(Guid rowguid)
        {
            this.rowguid = rowguid;
        }

        public bool IsDeleted { get; internal set; }

        public DateTime ChangeDate { get; internal set; }

        public Guid rowguid { get; internal set; }

        public object Clone()
        {
            using (var memStream = new MemoryStream())
            {
                if (GetType().IsSerializable)
                {
                    // The arguments mean no known types, no limit on items in the graph, extension
                    // data kept, and object references preserved, so shared or circular references
                    // survive the copy.
                    var serializer = new DataContractSerializer(GetType(), null, int.MaxValue, false, true, null);
                    serializer.WriteObject(memStream, this);
                    memStream.Position = 0;
                    return serializer.ReadObject(memStream);
                }
                // Types not marked serializable get null instead of a copy.
                return null;
            }
        }
    }
}
