namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Встроенные маленькие иконки уведомлений.
    /// </summary>
    public enum NotificationIcon
    {
        /// <summary>
        /// The values are explicit, so reordering members keeps their numbers.
        /// </summary>
        Bell = 0,
        Clock = 1,
        Event = 2,
        Heart = 3,
        Message = 4,
        Star = 5
    }
}
