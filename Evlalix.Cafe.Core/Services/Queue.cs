/*
 * Static entry point for publishing orders. It reads QueueSettings from SettingManager on first
 * use and keeps one shared MessageService that is created on the first send. TestConnection swaps
 * in new settings and a new service and connects at once, so any connection error reaches the
 * caller.
 */
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Core.Settings;
using ZalneVo.Shared;
using RabbitMQ.Client;
using RabbitMQ.Client.Exceptions;
using System;

namespace Evlalix.Cafe.Core.Services
{
    public static class Queue
    {
        static MessageService Current;

        static QueueSettings Settings;

        public static bool Use {
            get {

                if (Settings is null)
                    Settings = SettingManager.GetType<QueueSettings>();

                return Settings.Use;
            }
        }


        public static void SendOrder(DbOrder order)
        {
            if (Settings is null)
                Settings = SettingManager.GetType<QueueSettings>();

            if (Settings.Use)
                try
                {
                    // Created once and then reused, so later sends share its connection. Only
                    // TestConnection replaces it.
                    if(Current is null)
                        Current = new MessageService(Settings);
                   
                    Current.Send(order);
                }
                catch (Exception)
                {
                    throw;
                }
        }

        internal static void TestConnection(QueueSettings settings)
        {
                Current?.Dispose();
                Current = new MessageService(settings);
                Current.Init();
                // Settings is replaced only after Init succeeds. If Init throws, Current still
                // holds the new unconnected service while Settings keeps the old values.
                Settings = settings;
        }
    }
}
