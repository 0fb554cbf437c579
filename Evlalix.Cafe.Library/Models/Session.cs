/*
 * Describes a cashier session and, in SessionTotals, its summary figures; DisplayName and
 * DisplayFormat attributes set how each value is labelled and formatted. Status and EndCash are
 * derived on read and have no setters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Evlalix.Cafe.Library.Models
{
    [DisplayName("Кассовая смена")]
    public class Session
    {
        /// <summary>
        /// The format pads the number to at least four digits: 42 shows as 0042, while 123456 stays
        /// 123456.
        /// </summary>
        [DisplayName("Номер")]
        [DisplayFormat(DataFormatString = "{0:####0000}")]
        public int Id { get; set; }
        [DisplayName("Касса")]
        public int CashierId { get; set; }
        [DisplayName("Начало")]
        [DisplayFormat(DataFormatString = "{0:dd.MM.yyyy HH:mm}")]
        public DateTime OpenedTime { get; set; }
        [DisplayName("Окончание")]
        [DisplayFormat(DataFormatString = "{0:dd.MM.yyyy HH:mm}")]
        public DateTime? ClosedTime { get; set; }
        [DisplayName("Пользователь")]
        public string UserName { get; set; }
        /// <summary>
        /// A session counts as open until ClosedTime has a value.
        /// </summary>
        [DisplayName("Статус")]
        public string Status => ClosedTime.HasValue ? "Закрыта" : "Открыта";
    }

    public class SessionTotals: Session
    {
        [DisplayName("Кол-во чеков")]
        [DisplayFormat(DataFormatString = "{0:n0}")]
        public int? OrdersCount { get; set; }
        [DisplayName("Сумма чеков")]
        [DisplayFormat(DataFormatString = "{0:n2}")]
        public decimal? OrdersAmount { get; set; }
        [DisplayName("Наличные при открытии")]
        [DisplayFormat(DataFormatString = "{0:n2}")]
        public decimal? BeginCash { get; set; }
        [DisplayName("Выручка, наличные")]
        [DisplayFormat(DataFormatString = "{0:n2}")]
        public decimal? OrdersCash { get; set; }
        [DisplayName("Выручка, банк. карта")]
        [DisplayFormat(DataFormatString = "{0:n2}")]
        public decimal? OrdersCashless { get; set; }
        [DisplayName("Выручка, онлайн")]
        [DisplayFormat(DataFormatString = "{0:n2}")]
        public decimal? OrdersOnline { get; set; }
        [DisplayName("Приходы")]
        [DisplayFormat(DataFormatString = "{0:n2}")]
        public decimal? IncomeCash { get; set; }
        [DisplayName("Расходы")]
        [DisplayFormat(DataFormatString = "{0:n2}")]
        public decimal? OutcomeCash { get; set; }
        /// <summary>
        /// Adds the four cash figures, treating nulls as zero. OutcomeCash is added, so expenses
        /// must be stored as negatives to lower the result: 1000 + 5000 + 200 + (−300) = 5900. Card
        /// and online revenue stay out.
        /// </summary>
        [DisplayName("Наличные в кассе")]
        [DisplayFormat(DataFormatString = "{0:n2}")]
        public decimal EndCash => BeginCash.GetValueOrDefault() +
             OrdersCash.GetValueOrDefault() + IncomeCash.GetValueOrDefault() + OutcomeCash.GetValueOrDefault();
    }
}
