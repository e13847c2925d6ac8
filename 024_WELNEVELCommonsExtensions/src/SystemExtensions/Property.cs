/*
 * Turns a lambda's body into the name of the member it reads, giving dotted paths for chains of
 * member accesses.
 */
using System;
using System.Linq.Expressions;

namespace WELNEVEL.Commons.Extensions.SystemExtensions;

public static class Property
{
    public static string GetPropertyName<T>(this T @object, Expression<Func<T, object>> expression) =>
        GetMemberName(expression.Body);

    public static string GetPropertyName(this object @object, Expression<Func<object>> expression)=>
        GetMemberName(expression.Body);

    public static string GetPropertyName<T>(Expression<Func<T, object>> expression) =>
        GetMemberName(expression.Body);

    public static string GetPropertyName(Expression<Func<object>> expression) =>
        GetMemberName(expression.Body);
    
    /// <summary>
    /// For x =&gt; x.A.B the result is "A.B", because the member accesses nest and recursion stops
    /// at the parameter or a captured variable. Boxing a value-type member to object, as in x =&gt;
    /// x.Count, adds a Convert node, which is unwrapped. Any other node type throws.
    /// </summary>
    public static string GetMemberName(Expression expression)
    {
        if(expression is MemberExpression m)
        {
            if(m.Expression != null && m.Expression.NodeType == ExpressionType.MemberAccess)
                return GetMemberName(m.Expression) + "." + m.Member.Name;
            return m.Member.Name;
        }
        if(expression is UnaryExpression u)
        {
            if(u.NodeType != ExpressionType.Convert)
                throw new Exception($"Cannot interpret member from {expression}");
            return GetMemberName(u.Operand);
        }
        throw new Exception($"Could not determine member from {expression}");
    }
}
