/*
 * Tracks a cashier's working session with open and close times, the user who opened it and a
 * running order counter. NextOrderNumber hands out numbers from that counter, ResetOrderSequence
 * restarts it, and Close stamps the end time. GetModel exposes everything except the counter.
 */
using Evlalix.Cafe.Library.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evlalix.Cafe.Core.Library
{
    [Table("Sessions")]
    public class DbSession
    {
        /// <summary>
        /// Only the parameterless constructor is private, so code outside the class must supply a
        /// cashier and a non-null user name.
        /// </summary>
        private DbSession()
        { }

        public DbSession(int cashierId, string userName)
        {
            CashierId = cashierId;
            OpenedTime = DateTime.Now;
            ResetOrderSequence();
            UserName = userName ?? throw new ArgumentNullException(nameof(userName));
        }

        public int Id { get; private set; }
        public int CashierId { get; private set; }
        public DateTime OpenedTime { get; private set; }

        /// <summary>
        /// Increments before returning, so on a new or reset session the first call returns 1 and
        /// the next returns 2.
        /// </summary>
        internal int NextOrderNumber()
        {
            OrderSequence++;
            return OrderSequence;
        }

        public DateTime? ClosedTime { get; private set; }
        public int OrderSequence { get; private set; }
        [StringLength(50)]
        public string UserName { get; private set; }

        public void Close()
        {
            // Uses local time, as OpenedTime does; a second call overwrites the first stamp.
            ClosedTime = DateTime.Now;
        }

        public void ResetOrderSequence()
        {
            OrderSequence = 0;
        }

        public Evlalix.Cafe.Library.Models.Session GetModel()
        {
            return new Evlalix.Cafe.Library.Models.Session()
            {
                Id = Id,
                CashierId = CashierId,
                OpenedTime = OpenedTime,
                ClosedTime = ClosedTime,
                UserName = UserName
            };
        }
    }
}
