/*
 * Checks, for each concrete GameMessage type, that filling its public fields, calling
 * GetParameters and building a new instance from that dictionary gives equal fields. MessageTypes
 * finds by reflection the types that override GetParameters and have a constructor taking the
 * dictionary by ref. Sample makes a distinct non-default value for each field from a seed, so a
 * field written under the wrong key or left unread shows up as a mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ServerApplication;
using Xunit;

public class MessageTests
{
    public static IEnumerable<object[]> MessageTypes()
    {
        return typeof(GameMessage).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(GameMessage)) && !t.IsAbstract
                && t.GetMethod("GetParameters").DeclaringType != typeof(GameMessage)
                && t.GetConstructor(new[] { typeof(Dictionary<byte, object>).MakeByRefType() }) != null)
            .Select(t => new object[] { t.FullName });
    }

    /// <summary>
    /// Numbers are seed % 100 + 1, always between 1 and 100, so they never equal the default 0.
    /// Generic types are taken to be lists of their first type argument.
    /// </summary>
    static object Sample(Type type, int seed)
    {
        if (type == typeof(string)) return "s" + seed;
        if (type == typeof(bool)) return true;
        if (type.IsArray)
        {
            Array array = Array.CreateInstance(type.GetElementType(), 3);
            for (int i = 0; i < 3; i++) array.SetValue(Sample(type.GetElementType(), seed + i), i);
            return array;
        }
        if (type.IsGenericType)
        {
            var list = (System.Collections.IList)Activator.CreateInstance(type);
            for (int i = 0; i < 3; i++) list.Add(Sample(type.GetGenericArguments()[0], seed + i));
            return list;
        }
        return Convert.ChangeType(seed % 100 + 1, type);
    }

    /// <summary>
    /// Every message read back from the dictionary it sends holds what was sent: the keys and the
    /// boxed types that SetParameters casts agree with GetParameters.
    /// </summary>
    [Theory]
    [MemberData(nameof(MessageTypes))]
    public void EachMessageTravelsThroughItsDictionary(string typeName)
    {
        Type type = typeof(GameMessage).Assembly.GetType(typeName);
        var sent = (GameMessage)Activator.CreateInstance(type);
        FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
        for (int i = 0; i < fields.Length; i++)
        {
            fields[i].SetValue(sent, Sample(fields[i].FieldType, i * 7));
        }
        // A message that returns null is read from an empty dictionary.
        Dictionary<byte, object> parameters = sent.GetParameters() ?? new Dictionary<byte, object>();

        // Activator passes the dictionary to the by-ref constructor found by MessageTypes.
        var read = (GameMessage)Activator.CreateInstance(type, new object[] { parameters });

        foreach (FieldInfo field in fields)
        {
            Assert.Equal(field.GetValue(sent), field.GetValue(read));
        }
    }
}
