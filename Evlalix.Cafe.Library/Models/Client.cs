/*
 * Client record with contact fields and a discount percentage, plus a report subtype that adds
 * order debt and payment totals and derives a balance from them. The DisplayName attributes supply
 * the Russian caption shown for each property.
 */
using Evlalix.Cafe.Library.Enums;
using EVLALIX.Library.SystemModels;
using System.Collections.Generic;
using System.ComponentModel;

namespace Evlalix.Cafe.Library.Models
{
    [DisplayName("Клиент")]
    public class Client
    {
        #region Properties

        [DisplayName("Код")]
        public int Id { get; set; }

        [DisplayName("Имя")]
        public string? Name { get; set; }

        [DisplayName("Телефон")]
        public string? Phone { get; set; }

        [DisplayName("Район")]
        public string? Region { get; set; }

        [DisplayName("Адрес")]
        public string? AddressLine { get; set; }

        [DisplayName("Скидка (%)")]
        public decimal DiscountPercentage { get; set; }

        #endregion
    }

    public class ClientReport : Client
    {
        #region Properties

        [DisplayName("Долг от заказов")]
        public decimal? OrderDebt { get; set; }

        [DisplayName("Платежи")]
        public decimal? PaymentsAmount { get; set; }

        [DisplayName("Баланс")]
        public decimal Balance { get => PaymentsAmount.GetValueOrDefault() - OrderDebt.GetValueOrDefault();  }

        #endregion
    }
}
