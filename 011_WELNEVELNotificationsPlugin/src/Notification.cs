using System;
using System.Windows.Input;
using WELNEVEL.GisCore.PluginInterfaces;

namespace WELNEVEL.NotificationsPlugin
{
    /// <summary>
    /// Reprezentuje trídu Notification: 
    /// <para>  *Caption: string.  </para>
    /// <para>  *Command: ICommand (getter i setter).</para>
    /// <para>  *CommandParameter: object (getter i setter).</para>
    /// <para>  *Text: string.</para>
    /// <para>  *Time: DateTime.</para>
    /// <para>  *Type: NotificationTypeEnum.</para>
    /// </summary>
    public class Notification
    {
        /// <summary>
        /// Vrací nebo nastavuje titulek notifikace.
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// Vrací nebo nastavuje příkaz ICommand spojený s notifikací.
        /// </summary>
        public ICommand Command { get; set; }
        /// <summary>
        /// Vrací nebo nastavuje parametr příkazu.
        /// </summary>
        public object CommandParameter { get; set; }
        /// <summary>
        /// Vrací nebo nastavuje text notifikace.
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Vrací nebo nastavuje čas notifikace.
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// Vrací nebo nastavuje typ notifikace.
        /// </summary>
        public NotificationTypeEnum Type { get; set; }
    }
}
