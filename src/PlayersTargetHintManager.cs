/*
 * Shows one-time tutorial hints, each identified by a HintType value. Callers use the static
 * ShowHint, which forwards to the hintManager instance on the game data manager. ShowHintByType
 * skips a hint already recorded in shownList or rejected by CanShowHint. Otherwise it wraps the
 * text from GetHintText in a PlayersTargetHintState, passes that to the engineer message window,
 * and then records the type. shownList is the only per-instance state, and it decides whether a
 * hint can appear again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Отображение подсказок в зависимости от действий игрока
/// </summary>
[Serializable]
public class PlayersTargetHintManager
{
    /// <summary>
    /// Список типов подсказок
    /// </summary>
    public enum HintType
    {
        /// <summary>
        /// Выбор станков для заказа
        /// </summary>
        [EnumDisplayTxt("Выбор станков для заказа")]
        SelectMachines4Order = 0,
        /// <summary>
        /// Перемещение станка в момент установки
        /// </summary>
        [EnumDisplayTxt("Перемещение станка в момент установки")]
        MoveMachine = 1,
        /// <summary>
        /// Наполнение ящиков
        /// </summary>
        [EnumDisplayTxt("Наполнение ящиков")]
        MachineBoxIsFull = 2,
        /// <summary>
        /// Первый заказ поступил в производство
        /// </summary>
        [EnumDisplayTxt("Первый заказ поступил в производство")]
        FirstOrderIsTaken = 3,
        /// <summary>
        /// Первый заказ выполнен
        /// </summary>
        [EnumDisplayTxt("Первый заказ выполнен")]
        FirstOrderIsDone = 4,
        /// <summary>
        /// Первый раз открыто окно списка рабочих
        /// </summary>
        [EnumDisplayTxt("Первый раз открыто окно списка рабочих")]
        EmplListWindowInfo = 5,
        /// <summary>
        /// Первая необходимость выплаты зарплаты
        /// </summary>
        [EnumDisplayTxt("Первая необходимость выплаты зарплаты")]
        NeedPaySalary = 6,
        /// <summary>
        /// Напоминание, что нужно платить зарплату инженерам и ремонтникам
        /// </summary>
        [EnumDisplayTxt("Напоминание, что нужно платить зарплату инженерам и ремонтникам")]
        HintPaySalaryEngineers = 7,
        /// <summary>
        /// Стали доступны первы исследования на 5 уровне
        /// </summary>
        [EnumDisplayTxt("Стали доступны первы исследования на 5 уровне")]
        ResearchesIsAivailable = 8,
        /// <summary>
        /// В первый раз сломался станок
        /// </summary>
        [EnumDisplayTxt("В первый раз сломался станок")]
        MachineIsBroken = 9,
        /// <summary>
        /// В первый раз полностью износился
        /// </summary>
        [EnumDisplayTxt("В первый раз полностью износился")]
        MachineIsFullDegradation = 10,
        /// <summary>
        /// Во второй раз открыто окно информации по заказу
        /// </summary>
        [EnumDisplayTxt("Во второй раз открыто окно информации по заказу")]
        OrderInfoWindowHint = 11,
        /// <summary>
        /// Подсказка о возможности продажи материала со склада
        /// </summary>
        [EnumDisplayTxt("Подсказка о возможности продажи материала со склада")]
        SaleMaterialToClearStore = 12,
    }
    /// <summary>
    /// Holds each hint type already displayed. A type is appended only after ShowMessage returns
    /// without throwing, and the Contains check before it keeps the list free of duplicates, so
    /// each hint appears at most once while this list is kept.
    /// </summary>
    public List<HintType> shownList = new List<HintType>();

    /// <summary>
    /// возвращает текст подсказоки по коду подсказки
    /// </summary>
    public static string GetHintText(HintType _hintType)
    {
        // Every current HintType member has its own case below, so the empty default is returned
        // only for an integer cast to HintType outside the enum.
        var _txt = string.Empty;
        switch (_hintType)
        {
            case HintType.SelectMachines4Order:
                _txt = "Выберете станки, которые будут участвовать в производстве."; break;
            case HintType.MoveMachine:
                _txt = "Выберите место для установки станка, перемещая его по цеху. И нажмите ОК"; break;
            case HintType.MachineBoxIsFull:
                // The doubled \r\n puts a blank line between the explanation and the instruction,
                // so the window shows them as two paragraphs.
                _txt = "В процессе работы станков будут наполняться ящики для стружки и готовой продукции. Если какой-либо ящик переполнен, то станок останавливает свою работу. Периодически очищайте ящики, чтобы процесс производства был непрерывным. \r\n\r\nЧтобы очистить ящик нажмите на него или на станок рядом с ним."; break;
            case HintType.FirstOrderIsTaken:
                _txt = "Заказ поступил в производство. Ход его выполнения можно контролировать в разделе активных заказов. Время, оставшееся до конца выполнения заказа, так же можно узнать нажав на станок, занятый выполнением соответствующего заказа."; break;
            case HintType.FirstOrderIsDone:
                _txt = "Мы выполнили первый заказ, но часть произведённой продукции получилась бракованной, и мы недополучили соответствующую сумму вознаграждения. Чем выше уровень сотрудника, тем выше его производительность и меньше процент бракованной продукции. Своевременно проводите обучение персонала, это будет залогом успешного производства!\r\n\r\nДля того чтобы получить вознаграждение за выполненный заказ нажмите на станок, который использовался для выполнения заказа."; break;
            case HintType.EmplListWindowInfo:
                _txt = "Вы находитесь в разделе управления персоналом. В правой части расположены кнопки управления сотрудником. С их помощью можно:\r\n- выплатить ему заработную плату (если имеется задолженность);\r\n- повысить уровень сотрудника (если у него достаточно опыта);\r\n- уволить сотрудника (если он не занят выполнением заказа).\r\n\r\nДля переключения между подразделами рабочих, инженеров и ремонтников используйте вкладки с соответствующими изображениями в верхней части экрана."; break;
            case HintType.NeedPaySalary:
                _txt = "Всем работникам необходимо каждый день выплачивать заработную плату. Если работнику не выплачивать зарплату более 3-х дней, то он увольняется."; break;
            case HintType.HintPaySalaryEngineers:
                // The break on its own line behaves the same as the inline breaks in the other
                // cases.
                _txt = "Не забудьте выплатить зарплату инженерам и ремонтникам. Для переключения между подразделениями сотрудников используйте кнопки в верхней части экрана с соответствующими изображениями. Или воспользуйтесь кнопкой выплаты зарплаты сразу всем сотрудникам, в нижней части экрана. Но это потребует дополнительных расходов на услуги бухгалтера."; 
                break;
            case HintType.ResearchesIsAivailable:
                _txt = "Отлично! Вы достигли 5 уровня и теперь вам доступен ряд исследований! Выполняя исследования вы можете модернизировать ваши станки, повышать квалификацию сотрудников, расширять склад материалов и открывать новые категории станков."; break;
            case HintType.MachineIsBroken:
                _txt = "В процессе выполнения заказов станки периодически ломаются. Для того чтобы их починить необходимы ремонтники. Их можно нанять на бирже труда в разделе ремонтников.\r\nТак же можно воспользоваться услугой ускоренного ремонта для моментального восстановления станка."; break;
            case HintType.MachineIsFullDegradation:
                _txt = "Станки, которые полностью выработали свой ресурс, невозможно использовать в производстве. Их можно утилизировать и получить за это немного денег. Или выполнить капитальный ремонт, для полного восстановления."; break;
            case HintType.OrderInfoWindowHint:
                _txt = "Необходимые ресурсы для выполнения заказа можно купить прямо из окна спецификации. Нажмите на соответствующую иконку в списке необходимого. \r\n\r\nИли воспользуйтесь кнопкой автоматического принятия заказа. При этом все необходимые ресурсы покупаются автоматически и заказ поступает в производство. Но это повлечет за собой дополнительные расходы на оплату услуг снабженца."; break;
            case HintType.SaleMaterialToClearStore:
                _txt = "Вы можете освободить место на складе материалов, продав что-то не нужное. Для этого перейдите на склад и продайте содержимое ячейки с материалом, который вам сейчас не нужен."; break;
        }
        return _txt;
    }
    /// <summary>
    /// Проверка, можно ли отображать для данного игрока подсказку
    /// </summary>
    public static bool CanShowHint(HintType _hintType)
    {
        // Defaults to true, so every type without a case here may always be shown.
        bool _result = true;
        switch (_hintType)
        {
            // Gated on player level: at Lvl 4 this returns false, so the hint is neither shown nor
            // added to shownList and can still appear on a later call once Lvl reaches 5.
            case HintType.ResearchesIsAivailable: _result = Singleton.Instance.gameDataManager.playerState.Lvl >= 5; break;
            // Suppressed while educationIsActive is set. As with the level check, a rejected call
            // records nothing, so the hint can show later once education ends.
            case HintType.OrderInfoWindowHint: _result = !Singleton.Instance.gameDataManager.educationIsActive; break;
        }
        return _result;
    }
    /// <summary>
    /// Создание состояния для окна с подсказкой
    /// </summary>
    protected PlayersTargetState ConstructHintState(HintType _hintType)
    {
        // The item id is left empty. The window reads the hint through messageText, which
        // PlayersTargetHintState returns from ActivateTxt and GetMessageByType.
        return new PlayersTargetHintState(string.Empty) 
        {
            messageText = GetHintText(_hintType),
        };
    }
    /// <summary>
    /// Отображение подсказки по заданному коду, если она не отображалась
    /// </summary>
    protected void ShowHintByType(HintType _hintType)
    {
        try
        {
            // Short-circuit order means CanShowHint, and its Singleton lookups, runs only for
            // hints not yet shown.
            if (!shownList.Contains(_hintType) && PlayersTargetHintManager.CanShowHint(_hintType))
            {
                // The state is sent as an Activate message, the type for which the hint state's
                // ActivateTxt returns messageText.
                MainEngineerMessageWindowController.Instance.ShowMessage(ConstructHintState(_hintType), PlayersTargetState.MessageType.Activate);
                //сохнарение в списке, что это сообщение было отображено
                this.shownList.Add(_hintType);
            }
        }
        catch
        {
            // Any exception from the checks or the window lands here and is only logged. Because
            // the Add above is skipped, the hint stays unrecorded and a later call will try again.
            Debug.LogError("PlayersTargetHintManager.ShowHintByType() Ошибка отображения подсказки");
        }
    }
    /// <summary>
    /// Отображение подсказки по заданному коду, если она не отображалась
    /// </summary>
    public static void ShowHint(HintType _hintType)
    {
        // Static entry point for the rest of the game. The lookup of hintManager happens outside
        // ShowHintByType's try block, so an exception from this chain reaches the caller instead
        // of being logged.
        Singleton.Instance.gameDataManager.hintManager.ShowHintByType(_hintType);
    }
}
