/*
 * Compares two objects deeply by recursion: leaves by Equal, collections position by position, and
 * other objects property by property.
 */
using System.Collections;
using System.Linq;
using Xunit;

namespace Fdt.Modbus.Tests
{
    internal static class SameValues
    {
        /// <summary>
        /// Asserts that two objects are of one type and hold equal values, member by member and item by item.
        /// </summary>
        public static void Assert(object expected, object actual)
        {
            // Strings are tested before IEnumerable so that they compare as whole values, not
            // character by character.
            if (expected == null || actual == null || expected is string || expected.GetType().IsValueType)
            {
                Xunit.Assert.Equal(expected, actual);
                return;
            }
            // Runtime types must match exactly, so a subclass holding equal values fails.
            Xunit.Assert.Equal(expected.GetType(), actual.GetType());
            if (expected is IEnumerable expectedItems)
            {
                var expectedList = expectedItems.Cast<object>().ToList();
                var actualList = ((IEnumerable)actual).Cast<object>().ToList();
                Xunit.Assert.Equal(expectedList.Count, actualList.Count);
                // Counts must match and order matters, so equal items in another order fail.
                for (int i = 0; i < expectedList.Count; i++)
                {
                    Assert(expectedList[i], actualList[i]);
                }
                return;
            }
            // Only public properties without index parameters are compared; fields are ignored.
            foreach (var property in expected.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0))
            {
                Assert(property.GetValue(expected), property.GetValue(actual));
            }
        }
    }
}
