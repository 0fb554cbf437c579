/*
 * Writes orders to disk as one file per calendar day and reads such a folder back into one list.
 * Export groups orders by the date part of OpenDate, wraps each group in OrdersInDay, serializes
 * it with BinaryFormatter, passes the bytes through ByteCompressor.CompressBytes and writes them.
 * Import reverses these steps with DecompressBytes and Deserialize. Deserialize resolves each type
 * named in the data through AllowedTypesBinder, which limits it to model types and a fixed set of
 * system types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using ZalneVo.IE.Models;

namespace ZalneVo.IE
{
    public class Export
    {
        public static void ExportOrders(List<Order> orders, string directoryPath)
        {
            // A path that already contains \Orders is used as is; otherwise Orders is appended, so
            // C:\Data becomes C:\Data\Orders.
            if (!directoryPath.Contains("\\Orders"))
            { 
                directoryPath = Path.Combine(directoryPath, "Orders"); 
            }

            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            // Keying on year, month and day drops the time, so orders opened at 09:00 and 22:30 on
            // one date share a group and a file.
            var ordersInDays = orders
                .GroupBy(order => new { order.OpenDate.Year, order.OpenDate.Month, order.OpenDate.Day })
                .ToList();
            foreach (var ordersInDay in ordersInDays)
            {
                var ordersDay = new OrdersInDay
                {
                    Day = new DateTime(ordersInDay.Key.Year, ordersInDay.Key.Month, ordersInDay.Key.Day),
                    Orders = ordersInDay.ToList()
                };

                ExportOrdersPerDay(ordersDay, directoryPath);
            }
        }

        private static void ExportOrdersPerDay(OrdersInDay ordersInDay, string directoryPath)
        {
            byte[] bytes = Serializer.Serialize(ordersInDay);
            byte[] compressedBytes = ByteCompressor.CompressBytes(bytes);

            // The file is named by day as ddMMyyyy with no extension, and FileMode.Create
            // overwrites it, so exporting a day again replaces that day's earlier file instead of
            // adding to it.
            using (var fstream = new FileStream(Path.Combine(directoryPath, ordersInDay.Day.ToString("ddMMyyyy")), FileMode.Create))
            {
                fstream.Write(compressedBytes, 0, compressedBytes.Length);
            }
        }
    }

    public class Import
    {
        public static List<Order> GetOrders(string path)
        {
            var orders = new List<Order>();
            // A missing folder yields an empty list rather than an error; every file in the folder
            // is read whatever its name, and one unreadable file stops the whole import.
            if (Directory.Exists(path))
            {
                var files = Directory.GetFiles(path);
                foreach (var file in files)
                {
                    var ordersInDay = ExtractOrdersInDay(file);
                    orders.AddRange(ordersInDay.Orders);
                }
            }

            return orders;
        }

        private static OrdersInDay ExtractOrdersInDay(string file)
        {
            try
            {
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    var bytes = new byte[stream.Length];
                    stream.Read(bytes, 0, (int)stream.Length);
                    return Serializer.Deserialize<OrdersInDay>(ByteCompressor.DecompressBytes(bytes));
                }
            }
            catch (Exception ex)
            {
                // The inner exception is kept, and the message names the path of the failing file.
                throw new Exception(string.Format("Проблема с файлом '{0}'.", file), ex);
            }
        }
    }

    public class Serializer
    {
        public static TData Deserialize<TData>(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                var format = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // The binder is set before Deserialize so that every type named in the stream is
                // checked as it is bound.
                format.Binder = new AllowedTypesBinder(typeof(TData).Assembly);
                stream.Seek(0, SeekOrigin.Begin);
                return (TData)format.Deserialize(stream);
            }
        }

        public static byte[] Serialize<TData>(TData data)
        {
            using (var stream = new MemoryStream())
            {
                var format = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                format.Serialize(stream, data);
                stream.Flush();
                stream.Position = 0;

                return stream.ToArray();
            }
        }

        private sealed class AllowedTypesBinder : SerializationBinder
        {
            private readonly List<Assembly> allowedAssemblies = new List<Assembly>();

            /// <summary>
            /// Serializer's own assembly is always allowed; TData's assembly is added unless it is
            /// the core library, so asking for a type such as List&lt;Order&gt; does not open up
            /// every core type.
            /// </summary>
            public AllowedTypesBinder(Assembly dataAssembly)
            {
                allowedAssemblies.Add(typeof(Serializer).Assembly);
                if (dataAssembly != typeof(object).Assembly)
                {
                    allowedAssemblies.Add(dataAssembly);
                }
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // A name that cannot be resolved or fails IsAllowed throws SerializationException,
                // which ends deserialization; Import then wraps it with the file name.
                var type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException(string.Format("Type '{0}' is not allowed.", typeName));
                }

                return type;
            }

            /// <summary>
            /// Checks types recursively: List&lt;OrderItem&gt; passes because List&lt;&gt; is a
            /// System.Collections.Generic type from the core library and OrderItem shares an
            /// assembly with OrdersInDay. Nullable&lt;DateTime&gt; fails, since Nullable&lt;&gt; is
            /// in the System namespace.
            /// </summary>
            private bool IsAllowed(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }

                if (type.IsGenericType)
                {
                    var definition = type.GetGenericTypeDefinition();
                    var isCollection = definition.Assembly == typeof(object).Assembly && definition.Namespace == "System.Collections.Generic";
                    if (!isCollection && !allowedAssemblies.Contains(definition.Assembly))
                    {
                        return false;
                    }

                    return type.GetGenericArguments().All(IsAllowed);
                }

                return allowedAssemblies.Contains(type.Assembly)
                    || type.IsPrimitive
                    || type.IsEnum
                    || type == typeof(string)
                    || type == typeof(decimal)
                    || type == typeof(DateTime)
                    || type == typeof(TimeSpan)
                    || type == typeof(Guid);
            }
        }
    }
}
