/*
 * Sorts an IQueryable by a property named at run time, with dotted paths reaching nested
 * properties. The four public extensions differ only in the Queryable method they name. ApplyOrder
 * builds the key lambda by reflection and invokes that method, so the sort stays in the query
 * expression.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace EVLALIX.Core.Helpers
{
    /// <summary>
    /// https://stackoverflow.com/questions/11841255/how-to-define-an-extension-method-for-ordering-an-iqueryable-with-a-string
    /// </summary>
    public static class LinqHelper
    {
        public static IOrderedQueryable<T> OrderBy<T>(this IQueryable<T> source, string property)
        {
            return ApplyOrder<T>(source, property, "OrderBy");
        }

        public static IOrderedQueryable<T> OrderByDescending<T>(this IQueryable<T> source, string property)
        {
            return ApplyOrder<T>(source, property, "OrderByDescending");
        }

        public static IOrderedQueryable<T> ThenBy<T>(this IOrderedQueryable<T> source, string property)
        {
            return ApplyOrder<T>(source, property, "ThenBy");
        }

        public static IOrderedQueryable<T> ThenByDescending<T>(this IOrderedQueryable<T> source, string property)
        {
            return ApplyOrder<T>(source, property, "ThenByDescending");
        }

        static IOrderedQueryable<T> ApplyOrder<T>(IQueryable<T> source, string property, string methodName)
        {
            // For "A.B", with T having property A of type U and U having B of type string, type
            // ends as string and the lambda is x => x.A.B.
            string[] props = property.Split('.');
            Type type = typeof(T);
            ParameterExpression arg = Expression.Parameter(type, "x");
            Expression expr = arg;
            foreach (string prop in props)
            {
                // Segments matching no public property are skipped; if none match, the lambda is x
                // => x.
                PropertyInfo pi = type.GetProperty(prop);
                if (pi != null)
                {
                    expr = Expression.Property(expr, pi);
                    type = pi.PropertyType;
                }
            }
            LambdaExpression lambda = Expression.Lambda(typeof(Func<,>).MakeGenericType(typeof(T), type), expr, arg);
            // Only the key-selector overload has two generic arguments and two parameters, since
            // the comparer overload takes three; Single throws unless exactly one remains.
            return (IOrderedQueryable<T>)typeof(Queryable).GetMethods().Single(method => method.Name == methodName
                    && method.IsGenericMethodDefinition 
                    && method.GetGenericArguments().Length == 2
                    && method.GetParameters().Length == 2)
                    .MakeGenericMethod(typeof(T), type)
                    .Invoke(null, new object[] { source, lambda });
        }
    }
}
