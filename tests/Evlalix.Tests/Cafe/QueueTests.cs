/*
 * Checks that order changes made through OrderManager are published to the orders' exchange and
 * can be read back the way the kitchen reads them. The static Password comes from AddUser, which
 * recreates the test user with rabbitmqctl once per test run. Settings builds each test's
 * QueueSettings from that user. Each test saves its settings under "Очередь" and calls
 * Queue.TestConnection before acting. Kitchen polls a queue of its own and turns each message body
 * back into an order with BinaryFormatter.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Evlalix.Cafe.Core;
using Evlalix.Cafe.Core.BusinessLogic;
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Core.Services;
using Evlalix.Cafe.Core.Settings;
using Evlalix.Cafe.Library.Enums;
using EVLALIX.Library.Enums;
using RabbitMQ.Client;
using RabbitMQ.Client.Exceptions;
using Xunit;
using Models = Evlalix.Cafe.Library.Models;

namespace Evlalix.Tests.Cafe
{
    /// <summary>Job 16 on the RabbitMQ server of this machine (localhost), with a user the tests make there.</summary>
    [Collection("Database")]
    public class QueueTests
    {
        const string User = "evlalix-tests";
        /// <summary>
        /// Set when the type is first used. If AddUser throws, the type initializer fails, and
        /// every test in the class fails with it.
        /// </summary>
        static readonly string Password = AddUser();

        [Fact]
        public void AddItemsCancelItemAndPayPublishTheOrderToTheKitchen()
        {
            var session = CafeDb.New();
            var settings = Settings(true);
            SettingManager.SaveType(settings, "Очередь");
            // The cached settings are renewed as the settings form does: by testing the connection.
            Queue.TestConnection(settings);
            // The kitchen is made before the order so that its queue is already bound when the
            // first message is published. The exchange routes a message only to the queues bound
            // at that moment.
            using (var kitchen = new Kitchen(settings))
            {
                var orderId = NewOrder(session);
                var added = kitchen.Next();
                Assert.NotNull(added);
                using (var context = new CafeContext())
                {
                    var order = context.Orders.Include("Table").Include("Waiter").Single(o => o.Id == orderId);
                    // The format pads the number to at least three digits: 7 gives "007", and
                    // 12345 stays "12345".
                    Assert.Equal(order.Number.ToString("#####000"), added.Number);
                    Assert.Equal(order.Table.Name, added.Table);
                    Assert.Equal(order.Waiter.Name, added.Waiter);
                }
                Assert.Equal(ZalneVo.Shared.OrderServiceType.Hall, added.ServiceType);
                Assert.Equal(OrderState.InProcess, added.State);
                var item = Assert.Single(added.Items);
                Assert.Equal("Бар", item.Shop);
                Assert.Equal("Чай", item.Food);
                Assert.Equal(2m, item.Quantity);
                Assert.Equal(OrderItemState.Ordered, item.State);

                Assert.Equal(ActionResults.Success, new OrderManager(session).CancelItem(item.Id).Result);
                // Cancelling publishes the whole order again, so its single item now arrives as
                // Cancelled.
                Assert.Equal(OrderItemState.Cancelled, Assert.Single(kitchen.Next().Items).State);

                Assert.Equal(ActionResults.Success, new OrderManager(session).Pay(new Models.Order { Id = orderId }).Result);
                Assert.Equal(OrderState.Closed, kitchen.Next().State);
                // Five tries take about half a second. Null here shows that add, cancel and pay
                // each published one message and no more.
                Assert.Null(kitchen.Next(5));
            }
        }

        [Fact]
        public void WithUseOffNothingIsPublishedAndNoConnectionIsTried()
        {
            var session = CafeDb.New();
            var settings = Settings(false);
            SettingManager.SaveType(settings, "Очередь");
            Queue.TestConnection(settings);
            using (var kitchen = new Kitchen(settings))
            {
                var orderId = NewOrder(session);
                Assert.Equal(ActionResults.Success, new OrderManager(session).Pay(new Models.Order { Id = orderId }).Result);
                // Ten tries of 100 ms give about a second in which no message may arrive.
                Assert.Null(kitchen.Next(10));
                // With a wrong password any connection would throw.
                using (var context = new CafeContext())
                {
                    // The test passes only if Send returns without throwing.
                    new MessageService(new QueueSettings { UserName = User, Password = "wrong" }).Send(context.Orders.Find(orderId));
                }
            }
        }

        [Fact]
        public void TestConnectionWithAWrongPasswordFailsAndKeepsTheSettings()
        {
            CafeDb.New();
            var settings = Settings(true);
            SettingManager.SaveType(settings, "Очередь");
            Queue.TestConnection(settings);
            var wrong = Settings(false);
            wrong.Password = "wrong";
            // The RabbitMQ client throws BrokerUnreachableException when it cannot open the
            // connection.
            Assert.Throws<BrokerUnreachableException>(() => Queue.TestConnection(wrong));
            // The settings saved by the earlier successful check stay. The password is still the
            // real one, and Use is still true even though the failed settings had it false.
            Assert.Equal(Password, SettingManager.GetType<QueueSettings>().Password);
            Assert.True(Queue.Use);
        }

        static QueueSettings Settings(bool use)
        {
            return new QueueSettings { Use = use, UserName = User, Password = Password };
        }

        /// <summary>Opens a shift and an order on a new table of the seeded hall (default waiter: the seeded waiter) and adds 2 of a new food of the first shop.</summary>
        static int NewOrder(string session)
        {
            var food = CafeSetup.Food(session, "Чай", Models.FoodType.Product, 0, 0, CafeSetup.Category("Напитки"));
            return CafeSetup.Sell(session, CafeSetup.Table(session, "Стол 1"), (food, 2));
        }

        /// <summary>Makes the tests' user on the running server with a new password (rabbitmqctl, as root).</summary>
        static string AddUser()
        {
            // The "N" format gives 32 hex digits with no hyphens or spaces, so the password stays
            // a single argument of the space-joined command line.
            var password = Guid.NewGuid().ToString("N");
            // Its result is ignored: on the first run the user does not exist yet, and the command
            // fails.
            Ctl("delete_user " + User);
            // The three ".*" patterns grant configure, write and read on the "/" virtual host.
            // Kitchen needs these to declare, bind and read its queue.
            foreach (var args in new[] { "add_user " + User + " " + password, "set_permissions -p / " + User + " \".*\" \".*\" \".*\"" })
            {
                var error = Ctl(args);
                if (error != null)
                {
                    throw new InvalidOperationException("RabbitMQ on localhost is needed (start it: service rabbitmq-server start): rabbitmqctl " + args + ": " + error);
                }
            }
            return password;
        }

        static string Ctl(string args)
        {
            var process = Process.Start(new ProcessStartInfo("rabbitmqctl", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            // Returns null on exit code 0; otherwise returns stdout and stderr together as the
            // error text.
            return process.ExitCode == 0 ? null : output;
        }

        /// <summary>A queue of its own bound to the orders' exchange, read as the kitchen reads it.</summary>
        sealed class Kitchen : IDisposable
        {
            readonly IConnection connection;
            readonly IModel channel;
            readonly string queue;

            public Kitchen(QueueSettings settings)
            {
                connection = new ConnectionFactory { HostName = settings.HostName, UserName = settings.UserName, Password = settings.Password }.CreateConnection();
                channel = connection.CreateModel();
                // The parameterless declare makes a server-named, exclusive, auto-delete queue, so
                // it is removed when the connection closes.
                queue = channel.QueueDeclare().QueueName;
                // Bound with an empty routing key. Only messages published after this line reach
                // the queue.
                channel.QueueBind(queue, settings.Exchange, "");
            }

            /// <summary>
            /// Polls up to tries times, 100 ms apart, and returns null if nothing came. The default
            /// of 50 is about five seconds.
            /// </summary>
            public ZalneVo.Shared.Order Next(int tries = 50)
            {
                for (var i = 0; i < tries; i++)
                {
                    // Auto-ack is on, so a fetched message is gone from the queue and each call
                    // returns the next one.
                    var message = channel.BasicGet(queue, true);
                    if (message != null)
                    {
                        return (ZalneVo.Shared.Order)new BinaryFormatter().Deserialize(new MemoryStream(message.Body.ToArray()));
                    }
                    Thread.Sleep(100);
                }
                return null;
            }

            public void Dispose()
            {
                // Closing the connection also closes the channel and drops the exclusive queue.
                connection.Dispose();
            }
        }
    }
}
