/*
 * Two grid report row types with column captions and display formats and no DataContract.
 * SalesOfGood holds one good's quantity and amount, and FlowByProduct holds one stock movement of
 * a product with its rest, income, write-off and sale.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Evlalix.Cafe.Library.ReportModels;

public class SalesOfGood
{
    #region Properties
    [DisplayName("Товар")]
    public string? Food { get; set; }

    [DisplayName("Количество")]
    public decimal? Quantity { get; set; }

    [DisplayName("Сумма")]
    public decimal? Amount { get; set; }

    #endregion
}

public class FlowByProduct
{
    #region Properties

    /// <summary>
    /// Has no DisplayName, so a bound grid shows the raw property name.
    /// </summary>
    public Guid FoodId { get; set; }

    [DisplayName("Товар")]
    public string? Food { get; set; }

    [DisplayName("Дата и время")]
    [DisplayFormat(DataFormatString = "{0:dd.MM.yyyy HH:mm}")]
    public DateTime DateTime { get; set; }

    [DisplayName("Пользователь")]
    public string? UserName { get; set; }

    /// <summary>
    /// Under the "#.##" format, a zero renders as empty text and at most two decimals are shown.
    /// </summary>
    [DisplayName("Остаток")]
    [DisplayFormat(DataFormatString = "{0:#.##}")]
    public decimal? Rest { get; set; }

    [DisplayName("Приход")]
    [DisplayFormat(DataFormatString = "{0:#.##}")]
    public decimal? Income { get; set; }

    [DisplayName("Списание")]
    [DisplayFormat(DataFormatString = "{0:#.##}")]
    public decimal? WriteOff { get; set; }

    [DisplayName("Продажа")]
    [DisplayFormat(DataFormatString = "{0:#.##}")]
    public decimal? Sale { get; set; }

    [DisplayName("Комментарии")]
    public string? Notes { get; set; }

    /// <summary>
    /// Net movement with nulls counted as zero, leaving Rest out. Example: Income 10, WriteOff
    /// null, Sale 3 gives 10 - 0 - 3 = 7.
    /// </summary>
    [DisplayFormat(DataFormatString = "{0:#.##}")]
    public decimal Sum => (Income ?? decimal.Zero) - (WriteOff ?? decimal.Zero) - (Sale ?? decimal.Zero);
    #endregion
}
