/*
 * Entity Framework entity for a securable object, keyed by a string Id, with flags that say which
 * operations it allows. The four-argument constructor builds a fully enabled object: read, write,
 * create, delete and navigate are all true, and it is not hidden. The other constructors leave
 * every flag false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVLALIX.Library.Enums;

namespace EVLALIX.Core.Library.Security
{
    [Table("ProtectedObjects")]
    public class DbProtectedObject : BaseObject<string>
    {
        public DbProtectedObject()
        {
        }

        public DbProtectedObject(string Id)
            : base(Id)
        {
        }

        public DbProtectedObject(string id, string modelId, string name, ProtectedObjectGroup group)
            : base(id)
        {
            ModelId = modelId;
            Name = name;
            Group = group;

            IsReadable = true;
            IsWriteable = true;
            IsCreatable = true;
            IsDeletable = true;
            IsNavigatable = true;
            // Gives the object a new rowguid in place of the one the base constructor generated.
            rowguid = Guid.NewGuid();
        }

        /// <summary>
        /// MinLength(3) takes part in validation only; it sets no column length.
        /// </summary>
        [Required, MinLength(3)]
        public string ModelId { get; set; }

        /// <summary>
        ///     Имя объекта
        /// </summary>
        [Required, MinLength(3)]
        public string Name { get; set; }

        public ProtectedObjectGroup Group { get; set; }

        /// <summary>
        ///     Если истина, указанный объект не виден
        /// </summary>
        public bool IsHidden { get; set; }

        /// <summary>
        ///     Для объекта разрешено чтение
        /// </summary>
        public bool IsReadable { get; set; }

        /// <summary>
        ///     Для объекта разрешена запись
        /// </summary>
        public bool IsWriteable { get; set; }

        public bool IsCreatable { get; set; }

        public bool IsDeletable { get; set; }

        public bool IsNavigatable { get; set; }
    }
}
