/*
 * Evaluates a property chain such as x => x.A.B against a root object one step at a time and
 * reports whether any step gave null, without throwing.
 */
using System;
using System.Linq.Expressions;

namespace WELNEVEL.Commons.Extensions.SystemExtensions;

public static class IsNullExtension
{
    [Obsolete("use Null-conditional operator '?'")]
    public static bool IsNull<T>(this T root, Expression<Func<T, object>> getter)
    {
        var visitor = new IsNullVisitor {CurrentObject = root};
        visitor.Visit(getter);
        return visitor.IsNull;
    }        
}

public class IsNullVisitor : ExpressionVisitor
{
    public bool IsNull { get; private set; }

    public object CurrentObject { get; set; }
        
    /// <summary>
    /// The base call visits the inner expression first, so for x.A.B the getter of A runs before
    /// that of B, each reading from CurrentObject. Once a value is null, later members are skipped.
    /// </summary>
    protected override Expression VisitMember(MemberExpression node)
    {
        base.VisitMember(node);
        //must be before accessing a member
        if (this.CheckNull()) //already null, no further check needed
        {
            return node;
        }

        // Only properties are handled, because the member is cast to PropertyInfo.
        var property = (System.Reflection.PropertyInfo) node.Member;            
        this.CurrentObject = property.GetValue(this.CurrentObject, null);
        this.CheckNull();
        return node;
    }

    /// <returns>True if accessing this item gave null</returns>
    private bool CheckNull()
    {
        if (this.CurrentObject == null)
        {
            this.IsNull = true;
        }
        return this.IsNull;
    }
}
