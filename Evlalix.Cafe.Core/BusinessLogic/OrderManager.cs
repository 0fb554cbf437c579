/*
 * Runs the lifecycle of a cafe order on a table and the reports built from its items. Create opens
 * an order and links it as the table's CurrentOrderId. AddItems books items, takes stock off and
 * calls SendRequest, which groups unprinted items by shop and passes each group to
 * sendRequestItems to number and print a kitchen ticket. CancelItem returns stock and prints a
 * cancellation. ToPay and Pay move the order towards Closed, and Pay also unlinks it from the
 * table. All methods share the manager's _DataAccess._Context, so entity changes become permanent
 * only through its SaveChanges or the base Update.
 */
using Evlalix.Cafe.Core.Library;
using EVLALIX.Core.Library.Security;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Helper;
using Evlalix.Cafe.Library.Models;
using Evlalix.Cafe.Library.ReportModels;
using Evlalix.Cafe.Report;
using DevExpress.XtraReports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    /// <summary>
    /// Maps between the DbOrder entity (int key) and the Order model over CafeContext, using the
    /// GetEntity and GetModel overrides below.
    /// </summary>
    internal class OrderManager : BaseManager<DbOrder, int, Evlalix.Cafe.Library.Models.Order, CafeContext>
    {
        internal OrderManager(string SessionId)
            : base(SessionId)
        {
            Audit = false;
        }

        /// <summary>
        /// Copies only the header fields onto the given entity, or onto a new DbOrder built with
        /// model.Id when none is passed. Payment fields, ClientId, SessionId, ClosedDate and Items
        /// are not copied; the methods below set those on entities directly. A null model returns
        /// the passed entity unchanged, which may itself be null.
        /// </summary>
        protected override DbOrder GetEntity(Order model, DbOrder entity = null)
        {
            if (model != null)
            {
                if (entity == null)
                {
                    entity = new DbOrder(model.Id);
                }
                entity.Number = model.Number;
                entity.OpenedDate = model.OpenDate;
                entity.TableId = model.TableId;
                entity.TableServicePercentage = model.TableServicePercentage;
                entity.ServiceType = model.ServiceType;
                entity.WaiterId = model.WaiterId;
                entity.State = model.State;
                entity.Notes = model.Notes;
            }
            return entity;
        }
        /// <summary>
        /// Delegates to the entity's own GetModel(true). A null entity gives a null model.
        /// </summary>
        protected override Order GetModel(DbOrder entity)
        {
            if (entity != null)
            {
                return entity.GetModel(true);
            }
            return null;
        }
        /// <summary>
        /// Opens an order on a table. It refuses a missing table, a table that already has an open
        /// order, and a missing cashier, each with ObjectNotFoundDependant. On success the new
        /// order becomes the table's CurrentOrderId, and a time-charge line is started if the table
        /// bills by time.
        /// </summary>
        internal ActionResult<Order> Create(Guid tableId)
        {
            try
            {
                var table = _DataAccess._Context.Set<DbTable>().SingleOrDefault(s => s.Id == tableId);
                if (table == null)
                {
                    return new ActionResult<Order>(ActionResults.ObjectNotFoundDependant, "Стол с заданном идентификатором не найдено.");
                }


                // An order in InProcess or ToPay state counts as open; only one open,
                // non-deleted order may exist per table, so a second Create on the same table is
                // refused.
                var orders = GetAll().Where(o => o.TableId == tableId && (o.State == OrderState.InProcess || o.State == OrderState.ToPay) && o.IsDeleted == false);
                // Before refusing, a table whose CurrentOrderId is null is re-linked to the first
                // open order found. This keeps the table's link in step with the open order that
                // blocks the new one.
                if (orders.Any())
                {
                    if (table.CurrentOrderId == null)
                    {
                        table.CurrentOrderId = orders.FirstOrDefault().Id;
                        _DataAccess._Context.SaveChanges();
                    }

                    return new ActionResult<Order>(ActionResults.ObjectNotFoundDependant, "Выбранном столе существует не закрытое заказ.");
                }

                ActionResult<Order> resultDbOrder = null;
                // The order number is drawn per cashier, so a cashier id that is absent, zero or
                // negative stops creation before any number is taken.
                if (!AppSettings.CashierId.HasValue || AppSettings.CashierId.Value <= 0)
                {
                    return new ActionResult<Order>(ActionResults.ObjectNotFoundDependant, "Номер касса не найдена.");
                }

                var sessionManager = new SessionManager();

                // The number comes from SessionManager for this cashier. It is drawn before the
                // save, so a failed save still uses up a number if SessionManager advances its
                // counter.
                var orderNumber = sessionManager.GetNextOrderNumber(AppSettings.CashierId.Value);

                // The waiter is the current user when their SecurityClassification is 0, and
                // otherwise the table's DefaultWaiterId. The service percentage and service type
                // are taken from the table at opening time; later changes to the table do not
                // alter this order.
                var newOrder = new Order()
                {
                    EntityState = System.Data.EntityState.Added,
                    Number = orderNumber,
                    TableId = table.Id,
                    WaiterId = (_User.SecurityClassification == 0) ? this._User.Id : table.DefaultWaiterId,
                    OpenDate = DateTime.Now,
                    State = OrderState.InProcess,
                    TableServicePercentage = table.ServicePercentage,
                    ServiceType = table.ServiceType
                };

                // When the table's default waiter was chosen, that user is looked up in the manager's
                // CafeContext; if their SecurityClassification is above zero, the order falls back
                // to the current user. A WaiterId with no matching user makes the lookup return
                // null and the next line throw.
                if (newOrder.WaiterId != _User.Id)
                {
                    var userWaiterRestricted = _DataAccess._Context.Set<DbUser>().FirstOrDefault(f => f.Id == newOrder.WaiterId);
                    if (userWaiterRestricted.SecurityClassification > 0)
                        newOrder.WaiterId = _User.Id;
                }

                // The order is saved as Added first, because its generated Id is needed for the
                // time-charge line and for the table link. Neither step runs unless the save
                // reports Success.
                resultDbOrder = SaveAndReturnModel(newOrder, null);
                if (resultDbOrder.Result == ActionResults.Success)
                {
                    // ReCalcPriceForTime measures from OpenedDate to now. Right after opening, any
                    // positive interval rounds up to 1 unit, so the first minute or hour is
                    // charged at once.
                    if (table.PriceForTimeItemId != null)
                        ReCalcPriceForTime(resultDbOrder.Model.Id);
                    table.CurrentOrderId = resultDbOrder.Model.Id;
                    _DataAccess._Context.SaveChanges();
                }
                return resultDbOrder;
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                // Failures here return ExceptionInternal, while the other methods use
                // ExceptionRaised.
                return new ActionResult<Order>(ActionResults.ExceptionInternal, ex.Message);
            }
        }

        /// <summary>
        /// Sets the waiter without checking the order's state, so closed orders can be reassigned
        /// too. The outcome is the base Update's result wrapped in an ActionResult.
        /// </summary>
        internal ActionResult SetWaiter(int orderId, Guid waiterId)
        {
            try
            {
                DbOrder order = GetById(orderId);
                if (order == null)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundInDB);
                }
                order.WaiterId = waiterId;
                return new ActionResult(Update(order));
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                return new ActionResult(ActionResults.ExceptionRaised, ex.Message);
            }
        }

        /// <summary>
        /// Keeps one time-charge line per order. It finds the first item whose food is ItemForTime,
        /// or creates one from the table's PriceForTimeItemId food with that food's current cost
        /// and price. It then sets the line's quantity to the elapsed units. A table without a time
        /// price returns success and changes nothing.
        /// </summary>
        internal ActionResult ReCalcPriceForTime(int orderId)
        {
            try
            {
                // Table is included because PriceForTimeItemId and PriceChargeMethod are read from
                // it below.
                var order = _DataAccess._Context.Orders.Include(i => i.Table).FirstOrDefault(f => f.Id == orderId);
                if (order == null)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundInDB);
                }
                if (order.Table.PriceForTimeItemId == null)
                    return new ActionResult();

                var orderItem = _DataAccess._Context.OrderItems.Include(i => i.Food).Where(i => i.OrderId == order.Id && i.Food.Type == FoodType.ItemForTime).FirstOrDefault();

                if (orderItem == null)
                {
                    // First throws when the configured food no longer exists. The outer catch
                    // turns that into ExceptionRaised.
                    var foodItem = _DataAccess._Context.Foods.First(f => f.Id == order.Table.PriceForTimeItemId.Value);
                    orderItem = new DbOrderItem(Guid.NewGuid())
                    {
                        OrderId = orderId,
                        FoodId = foodItem.Id,
                        FoodCostPrice = foodItem.CostPrice,
                        FoodPrice = foodItem.Price,
                        TimeStamp = DateTime.Now,
                        PrintNumber = 0,
                        State = OrderItemState.Ordered
                    };
                    _DataAccess._Context.Set<DbOrderItem>().Add(orderItem);
                }

                // Open orders are measured up to now, and closed orders up to ClosedDate.
                // Recalculating after closing therefore gives the same quantity each time.
                var closedDate = order.ClosedDate ?? DateTime.Now;

                double quantity = 0;
                switch (order.Table.PriceChargeMethod)
                {
                    case TablePriceChargeMethod.ByMinutes:
                        // Any started unit is charged in full. For example, 61.2 minutes becomes
                        // 62 under ByMinutes, and 1 hour 1 minute becomes 2 under ByHours.
                        quantity = (closedDate - order.OpenedDate).TotalMinutes;
                        quantity = Math.Ceiling(quantity);
                        break;
                    case TablePriceChargeMethod.ByHours:
                        quantity = (closedDate - order.OpenedDate).TotalHours;
                        quantity = Math.Ceiling(quantity);
                        break;
                    default:
                        // An unhandled charge method throws. The catch below returns that as
                        // ExceptionRaised, with no quantity saved.
                        throw new NotImplementedException();
                }
                // Only the quantity is refreshed on later calls. FoodPrice and FoodCostPrice stay
                // as they were when the line was created.
                orderItem.Quantity = (decimal)quantity;
                _DataAccess._Context.SaveChanges();
                return new ActionResult();
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                return new ActionResult(ActionResults.ExceptionRaised, ex.Message);
            }
        }

        /// <summary>
        /// Adds the items to the order, takes their stock off, then prints kitchen tickets. Only
        /// incoming models that are SendedToCook, not deleted and have a non-zero quantity are
        /// booked. Each is stored as a new item in the Ordered state.
        /// </summary>
        internal ActionResult AddItems(int orderId, List<Evlalix.Cafe.Library.Models.OrderItem> items)
        {
            try
            {
                // Each model's quantity is normalised before the filter. When FoodPiecesInUnit is
                // 1 or less, the quantity is truncated toward zero: 2.7 becomes 2, and 0.4 becomes
                // 0 and is then skipped by the non-zero check.
                DbOrder order = GetById(orderId);
                if (order == null)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundInDB, "Заказ не найдено.");
                }
                if (order.State == OrderState.Closed || order.State == OrderState.Cancelled)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundDependant, "Заказ уже закрыто.");
                }
                foreach (var model in items)
                {
                    if (model.FoodPiecesInUnit <= 1)
                        model.Quantity = (int)model.Quantity;
                    // Negative quantities pass this check as well, and then add stock back through
                    // the subtractions below.
                    if (model.Quantity != 0 && model.IsDeleted == false && model.State == OrderItemState.SendedToCook)
                    {
                        var food = _DataAccess._Context.Set<DbFood>().FirstOrDefault(f => f.Id == model.FoodId);
                        // A FoodId with no matching food is skipped silently, and that model gets
                        // no order line.
                        if (food != null)
                        {
                            if (food.SaleIsBlocked)
                            {
                                // Returns before SaveChanges, so nothing from this batch is saved
                                // by this call, including models handled earlier in the loop.
                                return new ActionResult(ActionResults.CanNotSell, food.Name);
                            }
                            switch (food.Type)
                            {
                                case FoodType.Product:
                                case FoodType.Ingredient:
                                    // Products and ingredients lose their own Rest by the ordered
                                    // quantity.
                                    food.Rest -= model.Quantity;
                                    break;
                                case FoodType.TechCard:
                                    // A tech card takes stock from its ingredients. Each loses
                                    // quantity × Brutto; for example, 2 portions with a Brutto of
                                    // 0.15 take 0.3 off that ingredient.
                                    foreach (var techCardIngredientItem in _DataAccess._Context.TechCardIngredients.Include(i => i.Ingredient).Where(i => i.TechCardId == food.Id).ToList())
                                    {
                                        techCardIngredientItem.Ingredient.Rest -= model.Quantity * techCardIngredientItem.Brutto;
                                    }
                                    break;
                                case FoodType.Combo:
                                    // A combo is split into its components that have a positive
                                    // quantity. Each component loses model.Quantity ×
                                    // comboItem.Quantity of its own Rest and gets a separate order
                                    // line at the combo's component price. For example, 2 combos
                                    // holding 3 of an item give a line of 6 and take 6 off that
                                    // item's stock.
                                    foreach (var comboItem in _DataAccess._Context.ComboItems.Include(i => i.Item).Where(i => i.ComboId == food.Id && i.Quantity > 0).ToList())
                                    {
                                        comboItem.Item.Rest -= model.Quantity * comboItem.Quantity;
                                        var orderNewItem = new DbOrderItem(Guid.NewGuid())
                                        {
                                            OrderId = orderId,
                                            FoodId = comboItem.ItemId,
                                            FoodCostPrice = comboItem.Item.CostPrice,
                                            FoodPrice = comboItem.Price,
                                            Quantity = model.Quantity * comboItem.Quantity,
                                            TimeStamp = DateTime.Now,
                                            PrintNumber = 0,
                                            Notes = comboItem.Item.Notes,
                                            State = OrderItemState.Ordered
                                        };
                                        _DataAccess._Context.Set<DbOrderItem>().Add(orderNewItem);
                                    }
                                    break;
                            }
                            // The combo itself gets no line, because its components were booked
                            // above. Foods of any other type, ItemForTime included, get a line but
                            // change no stock.
                            if(food.Type != FoodType.Combo)
                            {
                                var orderItem = new DbOrderItem(Guid.NewGuid())
                                {
                                    OrderId = orderId,
                                    FoodId = model.FoodId,
                                    FoodCostPrice = food.CostPrice,
                                    FoodPrice = food.Price,
                                    Quantity = model.Quantity,
                                    TimeStamp = DateTime.Now,
                                    PrintNumber = 0,
                                    Notes = model.Notes,
                                    State = OrderItemState.Ordered
                                };
                                _DataAccess._Context.Set<DbOrderItem>().Add(orderItem);
                            }
                        }
                    }
                }
                // One SaveChanges writes every new line and stock change together. The kitchen
                // tickets are printed afterwards, and SendRequest's result is ignored.
                _DataAccess._Context.SaveChanges();
                SendRequest(orderId);

                try
                {
                    // The queue is notified only when enabled and the order has items. Any queue
                    // error is logged and does not change the Success result.
                    if (Services.Queue.Use)
                    {
                        order = GetById(orderId);
                        if (order.Items.Any())
                        {
                            Services.Queue.SendOrder(order);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(ex, this._User);
                }

                return new ActionResult(ActionResults.Success);

            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                return new ActionResult(ActionResults.ExceptionRaised, ex.Message);
            }
        }

        /// <summary>
        /// Prints one ticket per shop for Ordered items that have not been printed yet (PrintNumber 0).
        /// Time-charge lines are skipped. The result is that of the last shop group, so an earlier
        /// group's failure can be hidden.
        /// </summary>
        internal ActionResult SendRequest(int orderId)
        {
            try
            {
                DbOrder order = GetById(orderId);
                if (order == null)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundInDB);
                }

                var result = new ActionResult();
                // Only Ordered items with PrintNumber 0 are printed, so items already printed are
                // not sent again. Time-charge lines are left out, and the rest are grouped by
                // their food's shop.
                foreach (var itemsGroup in order.Items.Where(i => i.State == OrderItemState.Ordered && i.PrintNumber == 0 && i.Food.Type != FoodType.ItemForTime).
                            GroupBy(i => i.Food.Shop).
                            Select(itemsGroup => new { Shop = itemsGroup.Key, Items = itemsGroup }).ToList())
                {
                    // Each shop group gets its own print number and ticket in sendRequestItems.
                    result = sendRequestItems(order, itemsGroup.Items.ToList(), itemsGroup.Shop);
                }

                return result;
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                return new ActionResult(ActionResults.ExceptionRaised, ex.Message);
            }
        }

        /// <summary>
        /// Prints a ticket again for a single item: a kitchen ticket if it is Ordered, a cancellation
        /// ticket if it is Cancelled. The existing PrintNumber is kept and the ticket is marked as
        /// a reprint.
        /// </summary>
        internal ActionResult ReSendRequest(Guid orderItemId)
        {
            try
            {
                DbOrderItem item = _DataAccess._Context.Set<DbOrderItem>().FirstOrDefault(f => f.Id == orderItemId);
                if (item == null)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundInDB);
                }

                // The ticket text reads the table, waiter and shop names, so any missing related
                // entity returns ObjectNotFoundDependant before printing.
                if (item.Order == null || item.Order.Table == null || item.Order.Waiter == null || item.Food == null || item.Food.Shop == null)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundDependant);
                }

                // Time-charge lines never get a ticket; they return success and print nothing.
                if (item.Food.Type == FoodType.ItemForTime)
                {
                    return new ActionResult();
                }

                if (item.State == OrderItemState.Ordered)
                {
                    // The hall name is added to the table name, for example a table named 5 in a
                    // hall named Terrace shows as "5 (Terrace)".
                    var hall = _DataAccess._Context.TableHalls.First(f => f.Id == item.Order.Table.HallId);
                    var request = new OrderRequest()
                    {
                        OrderId = item.OrderId,
                        OrderNumber = item.Order.Number,
                        Table = item.Order.Table.Name + " (" + hall.Name + ")",
                        Waiter = item.Order.Waiter.Name,
                        Shop = item.Food.Shop.Name,
                        PrintNumber = item.PrintNumber,
                        TimeStamp = item.TimeStamp
                    };
                    request.Items.Add(item.GetModel());

                    // Routing follows sendRequestItems, but here it reads the order's ServiceType
                    // instead of the table's. Self-service prints with an empty printer name. The
                    // shop printer is used for other orders or when the shop prints every order,
                    // and only if it has a non-blank name.
                    if (item.Order.ServiceType == ServiceType.SelfService)
                    {
                        PrintOrderItem(request, "", true);
                    }
                    if ((item.Order.ServiceType != ServiceType.SelfService || item.Food.Shop.PrintAnyOrders) && !string.IsNullOrWhiteSpace(item.Food.Shop.PrinterName))
                    {
                        PrintOrderItem(request, item.Food.Shop.PrinterName, true);
                    }
                }
                else if (item.State == OrderItemState.Cancelled)
                {
                    // Cancelled items are reprinted as cancellation tickets. Items in any other
                    // state print nothing and still return success.
                    PrintOrderItemCancelling(item, true);
                }

                return new ActionResult();
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                return new ActionResult(ActionResults.ExceptionRaised, ex.Message);
            }
        }

        /// <summary>
        /// Returns the item's stock and, only for an Ordered item, marks it Cancelled and prints a
        /// cancellation ticket.
        /// </summary>
        internal ActionResult CancelItem(Guid orderItemId)
        {
            try
            {
                DbOrderItem orderItem = _DataAccess._Context.Set<DbOrderItem>().Include(i => i.Order).FirstOrDefault(f => f.Id == orderItemId);
                if (orderItem == null)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundInDB);
                }
                // Items on Closed or Cancelled orders cannot be cancelled, so their stock is left
                // alone.
                if (orderItem.Order.State == OrderState.Closed || orderItem.Order.State == OrderState.Cancelled)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundDependant, "Заказ уже закрыто.");
                }

                var food = _DataAccess._Context.Set<DbFood>().FirstOrDefault(f => f.Id == orderItem.FoodId);

                // Stock is returned for every state, including SendedToCook and already Cancelled
                // items. It is saved only on the Ordered branch below, where SaveChanges runs. Combo
                // and time-charge foods return no stock here.
                switch (food.Type)
                {
                    case FoodType.Product:
                    case FoodType.Ingredient:
                        food.Rest += orderItem.Quantity;
                        break;
                    case FoodType.TechCard:
                        foreach (var techCardIngredientItem in _DataAccess._Context.TechCardIngredients.Include(i => i.Ingredient).Where(i => i.TechCardId == food.Id).ToList())
                        {
                            techCardIngredientItem.Ingredient.Rest += orderItem.Quantity * techCardIngredientItem.Brutto;
                        }
                        break;
                }

                // Only Ordered items change state. SendedToCook and Cancelled items are left as
                // they are, and no SaveChanges runs for them.
                switch (orderItem.State)
                {
                    case OrderItemState.Ordered:
                        orderItem.State = OrderItemState.Cancelled;
                        _DataAccess._Context.SaveChanges();
                        // The state change is saved before printing. A later print failure is
                        // caught by the outer handler, which returns ExceptionRaised even though
                        // the item is already Cancelled.
                        PrintOrderItemCancelling(orderItem);
                        break;
                    case OrderItemState.SendedToCook:
                        break;
                    case OrderItemState.Cancelled:
                        break;
                }

                try
                {
                    // Same queue notification as in AddItems. Errors are logged and do not affect
                    // the Success result.
                    if (Services.Queue.Use)
                    {
                        var order = GetById(orderItem.OrderId);
                        if (order.Items.Any())
                        {
                            Services.Queue.SendOrder(order);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(ex, this._User);
                }

                return new ActionResult(ActionResults.Success);
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                return new ActionResult(ActionResults.ExceptionRaised, ex.Message);
            }
        }

        /// <summary>
        /// Moves an InProcess or ToPay order to ToPay. The table stays linked, and Create still
        /// counts a ToPay order as open on that table.
        /// </summary>
        internal ActionResult ToPay(Order model)
        {
            try
            {
                DbOrder dbItem = GetById(model.Id);
                if (dbItem == null)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundInDB, "Заказ не найдено.");
                }
                if (dbItem.State == OrderState.Closed || dbItem.State == OrderState.Cancelled)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundDependant, "Заказ уже закрыто.");
                }
                dbItem.State = OrderState.ToPay;
                return new ActionResult(Update(dbItem));
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                return new ActionResult(ActionResults.ExceptionRaised, ex.Message);
            }
        }
        /// <summary>
        /// Closes the order after checking that the payment parts add up to the order's recomputed
        /// Amount. It then attaches the order to the cashier's current session, opening a new one
        /// when there is none, and unlinks the table.
        /// </summary>
        internal ActionResult Pay(Order model)
        {
            try
            {
                DbOrder dbItem = GetById(model.Id);
                if (dbItem == null)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundInDB, "Заказ не найдено.");
                }

                if (dbItem.State == OrderState.Closed || dbItem.State == OrderState.Cancelled)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundDependant, "Заказ уже закрыто.");
                }
                // Each item's amount is recomputed before the order's CalcAmount, so the total is
                // compared against fresh line amounts.
                foreach (var item in dbItem.Items)
                {
                    item.CalcAmount();
                }
                dbItem.Discount = model.Discount;
                // Cash is stored net of change. For example, with an Amount of 900, cash tendered
                // of 1000 and ReturnMoney of 100, Cash becomes 900 and 900 = 900 + 0 + 0 + 0
                // passes the check below.
                dbItem.Cash = (model.Cash - model.ReturnMoney);
                dbItem.ReturnMoney = model.ReturnMoney;
                dbItem.Cashless = model.Cashless;
                dbItem.Online = model.Online;
                dbItem.Debt = model.Debt;
                dbItem.CalcAmount();
                // The sum must match exactly. Any difference rejects the payment before state,
                // session or table are touched.
                if (dbItem.Amount != dbItem.Cash + dbItem.Cashless + dbItem.Online + dbItem.Debt)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundDependant, "Сумма оплаты не равна сумме заказа.");
                }

                // Only the cashier id's presence is checked here; Create also requires it to be
                // positive.
                if (!AppSettings.CashierId.HasValue)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundDependant, "Номер кассы не найден.");
                }
                var sessionManager = new SessionManager();
                var currentSessionId = sessionManager.GetCurrentSessionId(AppSettings.CashierId.Value);
                if (currentSessionId == null)
                {
                    // With no open session for this cashier, a new one is started under the
                    // current user's UserName.
                    currentSessionId = sessionManager.New(AppSettings.CashierId.Value, _User.UserName);
                }

                dbItem.SessionId = currentSessionId.Value;

                // Pay does not call ReCalcPriceForTime, so a time-charge line keeps the quantity
                // from its last recalculation.
                dbItem.State = OrderState.Closed;
                dbItem.Table.CurrentOrderId = null;
                dbItem.ClosedDate = DateTime.Now;
                // The returned result is the Update result. The queue notification below cannot
                // change it.
                var result = Update(dbItem);
                
                // SendOrder itself returns when Services.Queue.Use is off. Any error is only logged
                // after the order is already closed.
                try
                {
                    if (dbItem.Items.Any())
                    {
                        Services.Queue.SendOrder(dbItem);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(ex, this._User);
                }
                return new ActionResult(result);
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                return new ActionResult(ActionResults.ExceptionRaised, ex.Message);
            }
        }

        /// <summary>
        /// Updates only Notes and TableServicePercentage on an order that is not Closed or
        /// Cancelled. Every other field of the model is ignored.
        /// </summary>
        internal ActionResult Save(Order model)
        {
            try
            {
                DbOrder dbItem = GetById(model.Id);
                if (dbItem == null)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundInDB, "Заказ не найдено.");
                }
                if (dbItem.State == OrderState.Closed || dbItem.State == OrderState.Cancelled)
                {
                    return new ActionResult(ActionResults.ObjectNotFoundDependant, "Заказ уже закрыто.");
                }
                dbItem.Notes = model.Notes;
                dbItem.TableServicePercentage = model.TableServicePercentage;

                return new ActionResult(Update(dbItem));
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                return new ActionResult(ActionResults.ExceptionRaised, ex.Message);
            }
        }

        /// <summary>
        /// Lists order items whose TimeStamp falls within the inclusive range, whatever their state
        /// or deletion flag. With showOnlyCancelledItems, an item counts as cancelled by having a
        /// negative quantity, not by its State, and such rows are reported with State Cancelled.
        /// </summary>
        internal List<ReportOrderItem> GetItems(DateTime dateFrom, DateTime dateTo, bool showOnlyCancelledItems)
        {
            // The null checks inside the projection let rows without an order, waiter, table, food
            // or shop come back with empty names. OrderNumber becomes the number as text, and
            // FoodPiecesInUnit falls back to 1.
            var result = _DataAccess._Context.Set<DbOrderItem>().Where(i => i.TimeStamp >= dateFrom && i.TimeStamp <= dateTo && (!showOnlyCancelledItems || i.Quantity < 0))
                .Select(i => new Evlalix.Cafe.Library.ReportModels.ReportOrderItem()
                {
                    Id = i.Id,
                    OrderId = i.OrderId,
                    OrderNumber = (i.Order != null) ? i.Order.Number + "" : "",
                    Waiter = (i.Order != null && i.Order.Waiter != null) ? i.Order.Waiter.Name : string.Empty,
                    Table = (i.Order != null && i.Order.Table != null) ? i.Order.Table.Name : string.Empty,
                    Shop = (i.Food != null && i.Food.Shop != null) ? i.Food.Shop.Name : string.Empty,
                    Food = (i.Food != null) ? i.Food.Name : string.Empty,
                    FoodCostPrice = i.FoodCostPrice,
                    FoodPrice = i.FoodPrice,
                    FoodPiecesInUnit = (i.Food != null) ? i.Food.PiecesInUnit : 1m,
                    Quantity = i.Quantity,
                    Amount = i.Amount,
                    TimeStamp = i.TimeStamp,
                    State = (i.Quantity < 0) ? OrderItemState.Cancelled : i.State,
                    PrintNumber = i.PrintNumber,
                    Notes = i.Notes,
                    IsDeleted = i.IsDeleted
                });

            return result.ToList();
        }

        /// <summary>
        /// Groups every item in the inclusive range by its food's category, including cancelled and
        /// deleted items. Revenue sums the stored Amount, and Profit is quantity × (price − cost);
        /// for example, 3 × (150 − 90) = 180.
        /// </summary>
        internal List<ReportFoodCategory> GetReportByFoodCategory(DateTime dateFrom, DateTime dateTo)
        {
            var result = _DataAccess._Context.Set<DbOrderItem>().Where(i => i.TimeStamp >= dateFrom && i.TimeStamp <= dateTo).GroupBy(i => i.Food.Category).
                Select(categories => new ReportFoodCategory()
                {
                    Id = categories.Key.Id,
                    Name = categories.Key.Name,
                    QuantityOfSoldUnits = categories.Sum(s => s.Quantity),
                    Revenue = categories.Sum(s => s.Amount),
                    Profit = categories.Sum(s => s.Quantity * (s.FoodPrice - s.FoodCostPrice))
                });
            return result.ToList();
        }

        /// <summary>
        /// Gives a shop group the next ticket number of the day and prints it. The number is the
        /// highest PrintNumber among today's items for this shop plus 1, or 1 when there are none.
        /// </summary>
        private ActionResult sendRequestItems(DbOrder order, List<DbOrderItem> items, DbShop shop)
        {
            try
            {
                var today = DateTime.Today;
                var printNumber = 0;
                // The match is on the item TimeStamp's calendar date against DateTime.Today.
                // Today's unprinted items, including this group, hold 0, so they never raise the
                // maximum. If only such items exist, the maximum is 0 and the ticket gets 1; with
                // earlier tickets 1 to 4 today, it gets 5.
                var lastItemsQuery = _DataAccess._Context.Set<DbOrderItem>().Where(i => i.Food.ShopId == shop.Id &&
                                                                        i.TimeStamp.Year == today.Year &&
                                                                        i.TimeStamp.Month == today.Month &&
                                                                        i.TimeStamp.Day == today.Day).Select(i => i.PrintNumber);
                if (lastItemsQuery.Any())
                {
                    printNumber = lastItemsQuery.Max() + 1;
                }
                else
                {
                    printNumber = 1;
                }


                var hall = _DataAccess._Context.TableHalls.First(f => f.Id == order.Table.HallId);
                var request = new OrderRequest()
                {
                    OrderId = order.Id,
                    OrderNumber = order.Number,
                    Table = order.Table.Name + " (" + hall.Name + ")",
                    Waiter = order.Waiter.Name,
                    Shop = shop.Name,
                    PrintNumber = printNumber,
                    TimeStamp = DateTime.Now
                };
                foreach (var item in items)
                {
                    // Only items still at 0 are numbered and added to the ticket, so an item
                    // already numbered is never renumbered.
                    if (item.PrintNumber == 0)
                    {
                        item.PrintNumber = printNumber;
                        request.Items.Add(item.GetModel());
                    }
                }
                // Numbers are saved before printing. If printing then fails, the items keep their
                // numbers, and SendRequest will not pick them up again.
                _DataAccess._Context.SaveChanges();
                // A self-service table prints to the default printer. The shop printer is also used for
                // other tables, or when the shop prints every order.
                if (order.Table.ServiceType == ServiceType.SelfService)
                {
                    PrintOrderItem(request, "");
                }
                if (order.Table.ServiceType != ServiceType.SelfService || shop.PrintAnyOrders)
                {
                    if (!string.IsNullOrWhiteSpace(shop.PrinterName))
                    {
                        PrintOrderItem(request, shop.PrinterName);
                    }
                }

                return new ActionResult();

            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                return new ActionResult(ActionResults.ExceptionRaised, ex.Message);
            }
        }

        /// <summary>
        /// Sets or clears (with null) the order's client. Unlike most methods here, failures are
        /// logged and then thrown on to the caller, including when the order is not found.
        /// </summary>
        internal void SetClient(int orderId, int? clientId)
        {
            try
            {
                DbOrder order = GetById(orderId);
                if (order == null)
                {
                    throw new Exception("Order not found");
                }
                order.ClientId = clientId;
                Update(order);
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                throw ex;
            }
        }

        /// <summary>
        /// Moves an order to another table. If the target has no current order, the order moves
        /// across, takes the target's service type, and the source table is unlinked.
        /// </summary>
        internal void ChangeTable(int orderId, Guid toTableId)
        {
            try
            {
                var order = GetById(orderId);
                var toTable = _DataAccess._Context.Tables.First(f => f.Id == toTableId);
                if (toTable.CurrentOrderId == null)
                {
                    var sourceTable = _DataAccess._Context.Tables.First(f => f.Id == order.TableId);
                    sourceTable.CurrentOrderId = null;
                    order.TableId = toTableId;
                    order.ServiceType = toTable.ServiceType;
                    toTable.CurrentOrderId = order.Id;
                }
                else
                {
                    // If the target already has an order, only the items are moved into it. The
                    // source order keeps its state and the source table keeps its link, while its
                    // TableServicePercentage stays unchanged.
                    foreach (var item in _DataAccess._Context.OrderItems.Where(w => w.OrderId == order.Id).ToList())
                    {
                        item.OrderId = toTable.CurrentOrderId.Value;
                    }
                }
                _DataAccess._Context.SaveChanges();
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                // A bare throw passes the original exception on after logging.
                throw;
            }
        }

        /// <summary>
        /// Prints the guest cheque. Only Ordered, non-deleted items are shown, and identical lines
        /// (same food, price, cost, notes) are merged with their quantities summed. Errors are
        /// shown in a message box and not thrown.
        /// </summary>
        internal void PrintOrder(int orderId, SalesPoint salespoint)
        {
            try
            {
                var model = GetById(orderId);

                // A missing order or one without items prints nothing.
                if (model == null || model.Items == null || model.Items.Count == 0)
                    return;

                IReport report = null;
                var order = model.GetModel(true);
                // The grouping key holds every copied field, so lines differing in any of them
                // stay separate. For example, two lines of 1 and 2 of the same food at the same
                // price and notes print as one line of 3.
                var items = order.Items.Where(item => !item.IsDeleted && item.State == OrderItemState.Ordered).
                                                    GroupBy(item => new { item.FoodId, item.Food, item.FoodCostPrice, item.FoodPiecesInUnit, item.FoodPrice, item.Notes, item.State }).
                                                    OrderBy(g_items => g_items.Key.Food).
                                                    Select(g_items => new Evlalix.Cafe.Library.Models.OrderItem()
                                                    {
                                                        FoodId = g_items.Key.FoodId,
                                                        Food = g_items.Key.Food,
                                                        FoodCostPrice = g_items.Key.FoodCostPrice,
                                                        FoodPiecesInUnit = g_items.Key.FoodPiecesInUnit,
                                                        FoodPrice = g_items.Key.FoodPrice,
                                                        Notes = g_items.Key.Notes,
                                                        State = g_items.Key.State,
                                                        Quantity = g_items.Sum(s => s.Quantity)
                                                    });
                order.Items = items.ToList();


                // PrinterType 1 selects ChequePrint, and any other value selects ChequePrint80.
                switch (AppSettings.PrinterType)
                {
                    case 1:
                        report = new ChequePrint(order);
                        break;
                    default:
                        report = new ChequePrint80(order);
                        break;
                }

                // The cheque goes to the default printer; no printer name is passed.
                new DevExpress.XtraReports.UI.ReportPrintTool(report).Print();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Single gate for kitchen tickets: nothing prints unless PrintChequeItemOnAdding is on.
        /// Callers pass an empty printer name for the self-service print.
        /// </summary>
        private void PrintOrderItem(OrderRequest request, string printerName, bool reprint = false)
        {
            if (AppSettings.PrintChequeItemOnAdding)
            {
                PrintHelper.PrintOrderItem(AppSettings.PrinterType, request, printerName, reprint);
            }
        }

        /// <summary>
        /// Prints a cancellation ticket for one item, gated by PrintChequeItemOnCancelling.
        /// Time-charge items print nothing. The report type follows the same PrinterType rule as
        /// PrintOrder.
        /// </summary>
        private void PrintOrderItemCancelling(DbOrderItem orderItem, bool reprint = false)
        {
            if (orderItem.Food.Type == FoodType.ItemForTime)
            {
                return;
            }

            if (AppSettings.PrintChequeItemOnCancelling)
            {
                IReport report = null;
                switch (AppSettings.PrinterType)
                {
                    case 1:
                        report = new CancelOrderItemPrint(orderItem.GetModel(), reprint);
                        break;
                    default:
                        report = new CancelOrderItemPrint80(orderItem.GetModel(), reprint);
                        break;
                }

                var reportPrint = new DevExpress.XtraReports.UI.ReportPrintTool(report);
                // Routing reads the table's ServiceType. Self-service prints to the default
                // printer, and the shop's named printer is used for other tables or when the shop
                // prints every order.
                if (orderItem.Order.Table.ServiceType == ServiceType.SelfService)
                {
                    reportPrint.Print();
                }
                if (orderItem.Order.Table.ServiceType != ServiceType.SelfService || orderItem.Food.Shop.PrintAnyOrders)
                {
                    if (!string.IsNullOrWhiteSpace(orderItem.Food.Shop.PrinterName))
                    {
                        reportPrint.Print(orderItem.Food.Shop.PrinterName);
                    }
                }
            }
        }

        /// <summary>
        /// Only items still in the Ordered state are counted, grouped by food name. The amount is
        /// recomputed as quantity × price instead of using the stored Amount.
        /// </summary>
        internal List<SalesOfGood> GetSalesOfGoods(DateTime dateFrom, DateTime dateTo)
        {
            // Food names are the grouping key, so different foods sharing a name are summed
            // together. Rows come back sorted by name, and both range bounds are inclusive.
            var result = _DataAccess._Context.Set<DbOrderItem>().Where(i => i.TimeStamp >= dateFrom && i.TimeStamp <= dateTo && i.State == OrderItemState.Ordered).
                GroupBy(i => i.Food.Name).OrderBy(ig => ig.Key).
                Select(ig => new SalesOfGood()
                {
                    Food = ig.Key,
                    Quantity = ig.Sum(s => s.Quantity),
                    Amount = ig.Sum(s => s.Quantity * s.FoodPrice)
                });
            return result.ToList();
        }
    }
}
