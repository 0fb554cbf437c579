/*
 * Data-contract models for sellable products and their categories, built on BaseModel with a Guid
 * key for products and an int key for categories. Only members marked DataMember are serialized,
 * so Food.Type and both Image properties are left out, and pictures travel only as ImageId
 * strings. Food carries both a category id and a category name, and both a shop id and a shop
 * name; nothing here keeps either pair in step.
 */
using EVLALIX.Library.SystemModels;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evlalix.Cafe.Library.Models;

/// <summary>
/// Продукт
/// </summary>
[DataContract]
public class Food : BaseModel<Guid>
{
    #region
    public Food() : base() { }
    /// <summary>
    /// Hands an existing base model to the BaseModel constructor; what is taken from it is decided
    /// there.
    /// </summary>
    public Food(IBaseModel<Guid> baseModel) : base(baseModel) { }
    #endregion

    /// <summary>
    /// Has no DataMember, so the data contract serializer neither writes nor restores it.
    /// </summary>
    public FoodType Type { get; set; }

    /// <summary>
    /// Наименование
    /// </summary>
    [DataMember]
    [DisplayName("Название")]
    public string Name { get; set; } = null!;

    /// <summary>
    /// Serialized but has no caption, so a display falls back to the property name.
    /// </summary>
    [DataMember]
    public int SortOrder { get; set; }

    /// <summary>
    /// Категория
    /// </summary>
    [DataMember]
    [DisplayName("Категория")]
    public int CategoryId { get; set; }

    /// <summary>
    /// Категория
    /// </summary>
    [DataMember]
    [DisplayName("Категория")]
    public string Category { get; set; } = null!;


    /// <summary>
    /// Цех
    /// </summary>
    [DataMember]
    [DisplayName("Цех")]
    public int ShopId { get; set; }

    /// <summary>
    /// Цех
    /// </summary>
    [DataMember]
    [DisplayName("Цех")]
    public string Shop { get; set; } = null!;

    /// <summary>
    /// Продажа заблокирована
    /// </summary>
    [DataMember]
    [DisplayName("Продажа заблокировано")]
    public bool SaleIsBlocked { get; set; }

    /// <summary>
    /// Whole units per package, an int here, while report item rows keep the same caption as a
    /// decimal.
    /// </summary>
    [DataMember]
    [DisplayName("В упаковке")]
    public int PiecesInUnit { get; set; }

    /// <summary>
    /// Остаток
    /// </summary>
    [DataMember]
    [DisplayName("Остаток")]
    public decimal Rest { get; set; }

    /// <summary>
    /// Остаток String
    /// </summary>
    [DataMember]
    [DisplayName("Остаток String")]
    public string? RestString { get { return SaleIsBlocked ? "нет" : ""; } private set { } }

    /// <summary>
    /// Себестоимость
    /// </summary>
    [DataMember]
    [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "#,0.####")]
    [DisplayName("Себестоимость")]
    public decimal CostPrice { get; set; }

    /// <summary>
    /// Цена
    /// </summary>
    [DataMember]
    [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "#,0.####")]
    [DisplayName("Цена")]
    public decimal Price { get; set; }

    /// <summary>
    /// Изображение ид
    /// </summary>
    [DataMember]
    [DisplayName("Фото Ид")]
    public string? ImageId { get; set; }

    /// <summary>
    /// Изображение
    /// </summary>
    [DisplayName("Фото")]
    public System.Drawing.Image? Image { get; set; }

    /// <summary>
    /// Комментарии
    /// </summary>
    [DataMember]
    [DisplayName("Комментарии")]
    public string? Notes { get; set; }

    /// <summary>
    /// Модификаторы
    /// </summary>
    [DataMember]
    [DisplayName("Модификаторы")]
    public string? ModifiersLine { get; set; }

    /// <summary>
    /// Optional code string; this model enforces no format or length.
    /// </summary>
    [DataMember]
    [DisplayName("Код ИКПУ")]
    public string? IdentityCode { get; set; }

    /// <summary>
    /// The unit's code and name are separate nullable fields, and nothing here keeps them in step.
    /// </summary>
    [DataMember]
    [DisplayName("Код единицы")]
    public int? PackageCode { get; set; }

    [DataMember]
    [DisplayName("Единица")]
    public string? PackageName { get; set; }

    /// <summary>
    /// A nullable byte, so the value is either absent or a whole number from 0 to 255.
    /// </summary>
    [DataMember]
    [DisplayName("НДС")]
    public byte? VAT { get; set; }
}

/// <summary>
/// Категория продукта
/// </summary>
[DataContract]
public class FoodCategory : BaseModel<int>
{
    #region
    public FoodCategory() : base() { }
    /// <summary>
    /// Same base-model hand-off as Food, but with an int key.
    /// </summary>
    public FoodCategory(IBaseModel<int> baseModel) : base(baseModel) { }
    #endregion

    /// <summary>
    /// Наименование
    /// </summary>
    [DataMember]
    [DisplayName("Название")]
    public string Name { get; set; } = null!;

    /// <summary>
    /// Serialized ordering key; as with Food, nothing in this model sorts by it.
    /// </summary>
    [DataMember]
    public int SortOrder { get; set; }

    /// <summary>
    /// Путь к иконки
    /// </summary>
    [DataMember]
    [DisplayName("Фото Ид")]
    public string? ImageId { get; set; }

    /// <summary>
    /// Изображение
    /// </summary>
    [DisplayName("Фото")]
    public System.Drawing.Image? Image { get; set; }

    /// <summary>
    /// Nullable, so a category may have no parent; it is serialized but has no caption.
    /// </summary>
    [DataMember]
    public int? ParentId { get; set; }
}
