/*
 * Throws ArgumentNullException when the receiver is null, naming it either by a string or by the
 * member path that Property.GetMemberName reads from a lambda.
 */
using System;
using System.Linq.Expressions;

namespace WELNEVEL.Commons.Extensions.SystemExtensions;

public static class ObjectExtensions
{
    public static void ThrowIfNull(this object @object, string name)
    {
        if(@object == null) throw new ArgumentNullException(name);
    }

    public static void ThrowIfNull(this object @object, Expression<Func<object>> expression)
        => ThrowIfNull(@object, Property.GetMemberName(expression.Body));
}
