/*
 * Raises PropertyChanged from a lambda such as () => Name. The property name comes from the member
 * the lambda reads, and the sender is the object that member is read on.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace WELNEVEL.Commons.Extensions.PropertyChangedExtensions
{
    public static class PropertyChangedExtensions
    {
        public static void Raise<T>(this PropertyChangedEventHandler handler, Expression<Func<T>> propertyExpression)
        {
            // With no subscribers the expression is never inspected, so a malformed lambda only
            // throws once a handler is attached.
            if (handler != null)
            {
                var body = propertyExpression.Body as MemberExpression;
                if (body == null)
                    throw new ArgumentException("'propertyExpression' should be a member expression");

                // This holds for () => Name written inside the owning instance, because the
                // compiler places this in the tree as a constant. A property read through a
                // captured local fails here.
                var target = body.Expression as ConstantExpression;
                if (target == null)
                    throw new ArgumentException("'propertyExpression' body should be a constant expression");
                var sender = Expression.Lambda(target).Compile().DynamicInvoke();

                var e = new PropertyChangedEventArgs(body.Member.Name);
                handler(sender, e);
            }
        }

        // The form `this.Raise(PropertyChanged, () => X)`: the same notification, from the owner's side.
        public static void Raise<T>(this INotifyPropertyChanged owner, PropertyChangedEventHandler handler, Expression<Func<T>> propertyExpression) => handler.Raise(propertyExpression);
    }
}
