using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Этот класс служит для передачи параметров в функцию создания
    /// уведомления.
    /// </summary>
    public class NotificationParams
    {
        /// <summary>
        /// Числовой идентификатор уведомления.
        /// Чтобы иметь возможность отменить уведомление, убедитесь, что вы создавали его с уникальным идентификатором.
        /// Если вы создадите несколько уведомлений с одинаковым идентификатором, то последующие создания будут перезаписывать уже существующие.
        /// </summary>
        public int Id;

        /// <summary>
        /// Через какое время будет опубликовано уведомление.
        /// Второй способ управления временем публикации - изменение системного времени устройства.
        /// </summary>
        public TimeSpan Delay;

        /// <summary>
        /// Заголовок уведомления
        /// </summary>
        public string Title;

        /// <summary>
        /// Сообщение уведомления
        /// </summary>
        public string Message;

        /// <summary>
        /// Тикер уведомления.
        /// В большинстве версий ОС Android тикер показывается только в строке состояния.
        /// В Android KLP тикер также показывается в самом уведомлении (то есть почти как заголовок или сообщение).
        /// </summary>
        public string Ticker;

        /// <summary>
        /// Маленькая иконка, она обязательна и должна быть указана.
        /// Для большинства стилей Material Design, маленькая иконка рисуется поверх белого кружочка.
        /// </summary>
        public NotificationIcon SmallIcon;

        /// <summary>
        /// Цвет маленькой иконки.
        /// </summary>
        public Color SmallIconColor;

        /// <summary>
        /// Это большая иконка.
        /// </summary>
        public string LargeIcon;

        /// <summary>
        /// Включить/выключить звук
        /// </summary>
        public bool Sound = true;

        /// <summary>
        /// Включить/выключить вибрацию устройства
        /// </summary>
        public bool Vibrate = true;

        /// <summary>
        /// Включить/выключить подсветку
        /// </summary>
        public bool Light = true;
    }
}
