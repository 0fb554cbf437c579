/*
 * Publishes orders to a RabbitMQ fanout exchange as binary-serialized messages. Init opens the
 * connection and channel, declares the durable exchange and prepares persistent message
 * properties. These stay in fields that Send reuses. Send rebuilds them when the channel is
 * missing or closed, maps the DbOrder into an Order message and publishes it. When Use is off it
 * does nothing at all. Dispose closes whatever connection is open.
 */
using Evlalix.Cafe.Core.Library;
using EVLALIX.Core.SystemCore;
using ZalneVo.Shared;
using Evlalix.Cafe.Library.Enums;
using RabbitMQ.Client;
using RabbitMQ.Client.Exceptions;
using System;
using System.Collections.Generic;
using ServiceType = Evlalix.Cafe.Library.Enums.ServiceType;

namespace Evlalix.Cafe.Core.Services
{
    public class MessageService : IDisposable
    {

        /// <summary>
        /// The connection, channel and properties are replaced as a set on each Init and shared by
        /// every later Send.
        /// </summary>
        IConnection connection;
        IModel channel;
        QueueSettings settings;
        IBasicProperties properties;


        public MessageService(QueueSettings settings)
        {
            this.settings = settings;
        }

        public void Init()
        {
            try
            {

                ConnectionFactory factory = new ConnectionFactory
                {
                    HostName = settings.HostName,
                    UserName = settings.UserName,
                    Password = settings.Password,
                    VirtualHost = settings.VirtualHost
                };

                // Closes any earlier connection before opening a new one, so a repeated Init does
                // not leave the old connection open.
                Dispose();
                connection = factory.CreateConnection();
                channel = connection.CreateModel();

                // A fanout exchange copies each message to every queue bound to it and ignores the
                // routing key.
                channel.ExchangeDeclare(exchange: settings.Exchange, type: ExchangeType.Fanout, durable: true, autoDelete: false);

                properties = channel.CreateBasicProperties();
                // Persistent messages are written to disk by the broker when they sit in a durable
                // queue.
                properties.Persistent = true;
            }
            catch (BrokerUnreachableException ex)
            {
                Logger.Write(ex, "system");
                throw;
            }
            catch (Exception ex)
            {
                Logger.Write(ex, "system");
                throw;
            }
        }

        public void Send(DbOrder order)
        {
            if (!settings.Use)
                return;

            // This reconnects after the broker closes the channel. Init closes the earlier
            // connection and builds a new one.
            if (channel == null || channel.IsClosed)
                Init();

            try
            {

                // The format pads the number to at least three digits: 7 becomes "007", while 1234
                // stays "1234". The order's Table and Waiter must be loaded.
                var message = new Order
                {
                    Id = order.Id,
                    Number = order.Number.ToString("#####000"),
                    OpenTime = order.OpenedDate,
                    ClosedTime = null,
                    Table = order.Table.Name,
                    ServiceType = GetServiceType(order.Table.ServiceType),
                    Waiter = order.Waiter.Name,
                    State = order.State,
                    CookState = OrderCookState.NoSet,
                    Notes = order.Notes,
                    Items = new List<OrderItem>()
                };

                // Every item is sent whatever its state, and State is passed through for the
                // receiver. Each item's Food and its Shop must be loaded.
                foreach (var t in order.Items)
                {
                    message.Items.Add(new OrderItem(t.Id, t.Food.Shop.Name, t.Food.Name, t.Quantity, t.Notes)
                    {
                        ProductId = t.FoodId,
                        TimeStamp = t.TimeStamp,
                        State = t.State,
                        CookState = OrderItemCookState.NoSet
                    });
                }

                var data = Serializer.SerialiseIntoBinary(message);

                // Because the exchange is fanout, the queue name passed as the routing key does
                // not choose which queue receives the message.
                channel.BasicPublish(exchange: settings.Exchange, routingKey: settings.Queue, basicProperties: properties, body: data);
            }
            catch (Exception ex)
            {
                Logger.Write(ex, "system");
                throw;
            }
        }

        private OrderServiceType GetServiceType(ServiceType serviceType)
        {
            switch (serviceType)
            {
                case ServiceType.Pickup:
                    return OrderServiceType.TakeOut;
                case ServiceType.SelfService:
                    return OrderServiceType.Hall;
                // Service by a waiter is reported to the kitchen as Hall.
                case ServiceType.ByWaiter:
                    return OrderServiceType.Hall;
                case ServiceType.Delivery:
                    return OrderServiceType.Delivery;
                default:
                    // Any other service type throws here, and Send's catch logs the exception and
                    // rethrows it.
                    throw new NotImplementedException();
            }
        }

        public void Dispose()
        {
            try
            {
                // Closing the connection also closes its channels, so the following channel Close
                // can throw. The empty catch keeps Dispose from failing, which Init relies on
                // before it reconnects.
                connection?.Close();
                channel?.Close();
            }
            catch
            {

            }
        }
    }
}
