using UnityEngine;
using System;
/// <summary>
/// Базовый класс для кастомных атрибутов enum, переопределяющих
/// метод ToString для enum.
/// </summary>
public class EnumDisplayTxt : System.Attribute
{
    /// <summary>
    /// Пользовательский текст строкового представления
    /// </summary>
    private string text;
    /// <summary>
    /// Конструктор атрибута, определяющий пользовательский текст
    /// строкового представления enum
    /// </summary>
    /// <param name="Text">Пользовательский текст строкового представления</param>
    public EnumDisplayTxt(string Text) { text = Text; }
    /// <summary>
    /// Пользовательский текст строкового представления
    /// </summary>
    public string Text
    {
        get { return text; }
        set { text = value; }
    }
}
/// <summary>
/// Класс-хелпер позволяет получить пользовательское строковое представление enum
/// Для этого необходимо выполнить действия:
/// 1) Пометить константы перечисления атрибутом EnumDisplayTxt с описанием
/// 2) Пример использования
/// MyEnum.Date.ToDescription()
/// </summary>
public static class DurationExtensions
{
    /// <summary>
    /// Метод возвращает пользовательское строковое представление
    /// объеков enum
    /// </summary>
    /// <param name="en">Объект enum (this)</param>
    /// <returns>Пользовательское строковое представление enum</returns>
    public static string ToDescription(this Enum en)
    {
        // Returns the EnumDisplayTxt text of the named member, and otherwise the plain ToString. A
        // combined or undefined value matches no single member, so its ToString result is returned
        // as is.
        Type type = en.GetType();
        System.Reflection.MemberInfo[] memInfo = type.GetMember(en.ToString());
        if (memInfo != null && memInfo.Length > 0)
        {
            object[] attrs = memInfo[0].GetCustomAttributes(typeof(EnumDisplayTxt), false);
            if (attrs != null && attrs.Length > 0)
                return ((EnumDisplayTxt)attrs[0]).Text;
        }
        return en.ToString();
    }
}
