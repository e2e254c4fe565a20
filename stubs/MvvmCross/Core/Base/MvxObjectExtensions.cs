// Stands in for MvvmCross's reflection helpers: property names from lambdas, objects as property dictionaries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace MvvmCross.Base
{
    public static class MvxObjectExtensions
    {
        /// <summary>
        /// The member name of an expression such as () => Name or vm => vm.Name.
        /// </summary>
        public static string GetPropertyNameFromExpression(this object target, LambdaExpression expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }

            throw new ArgumentException($"{expression} does not name a property.");
        }

        /// <summary>
        /// A dictionary is taken as it is; any other object gives its public readable properties.
        /// </summary>
        public static IDictionary<string, object> ToPropertyDictionary(this object input)
        {
            if (input == null)
            {
                return new Dictionary<string, object>();
            }

            if (input is IDictionary<string, string> strings)
            {
                return strings.ToDictionary(x => x.Key, x => (object)x.Value);
            }

            return input.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .ToDictionary(p => p.Name, p => p.GetValue(input));
        }
    }
}
