using System;

namespace Ralnevio.Interfaces.PhoneInterfaces
{
    /// <summary>
    /// One call event line from telephony, along with its save state.
    /// </summary>
    public interface ITaPhoneCall
    {
        string UniqueCallLineId { get; }
        /// <summary>
        /// Check this flag before using UniqueCallLineId as a key.
        /// </summary>
        bool IsUniqueCallLineIdValid { get; }
        string QueryPhone { get; set; }

        ulong CallDataId { get; set; }

        bool IsCallComplete { get; set; }

        /// <summary>
        /// The version counter used by GetPhoneCalls for incremental fetches.
        /// </summary>
        ulong DataVersion { get; set; }
        /// <summary>
        /// Сведения о сохранении этого разговора
        /// </summary>
        TaCallSaveState CallSaveState { get; set; }
        /// <summary>
        /// Логин сотрудника, запросивший создание беседы в программе для этого телефонного звонка
        /// </summary>
        string ConversationCreator { get; set; }

        //Состояние звонка
        TaEventState EventState { get; set; }

        //Направление звонка
        TaCallDirection CallDirection { get; set; }

        //Сообщает о типе вызова(Тип звонка)
        TaCallType CallType { get; set; }

        /*Для 3-х типов звонков этот параметр бессмысленен (в других случаях содержит 
        чил, означающее id второй линии) :messages[].id - id звонка или \UniqueId
            NewChannel , Hungup

            Для NewChannel:
            Id созданного канала (в котором один из звонков)

            Для Hungup:
            Id ломаемого канала (в котором один из звонков) */

        string LinkedLineId { get; set; }

        /// <summary>
        /// The number that placed the call.
        /// </summary>
        string CallerNumber { get; set; }

        /// <summary>
        /// Кого вызвал
        /// </summary>
        string DestCallerNumber { get; set; }

        /// <summary>
        /// С какой внутренней линии звонок
        /// </summary>
        string InternalLineNumber { get; set; }

        /* Внутрення линия, с которой произошёл ответ

            Если две линии "поговорили" в течение 2х сек (вторичный интервал), а потом прервались 
            без ответа - значит, у одной из линий не вышло "подключить" другую, и последняя "упала" 
            - в таком случае, этот вызов не считается отвеченным. Звонок будет определятся как 
            "Fail", однако оба звонка будут отслеживаться 
            :messages[].line_pick_up_id - id внутренней линии, ответившей на вызов*/
        string InternalAnsweredLineNumber { get; set; }

        /*Специальный параметр для событий Dial и Bridge - он показывает, сколько сейчас независимых линий 
        на которых происходит общение (говорение, слышание, диалог) - В таблице записывается он как максимальное 
        (= размер Data.Reads) state - состояние канала

            NewChannel:
            0 - обычное состояние этого канала, одно из двух
            1 - в этом канале разговор с кем-то был прерван предыдущим звонком

            Bridge:
            0 - в этом канале сейчас говорит несколько людей
            1 - обычное состояние этого канала

            Hungup -NOТ USED
            Dial - NOT USED */
        string ParallelActiveInterlocutorNumber { get; set; }

        /// <summary>
        /// Null until the matching stage of the call has happened.
        /// </summary>
        DateTime? CallDate { get; set; }
        DateTime? TalkBegin { get; set; }
        DateTime? TalkEnd { get; set; }

        bool IsAnswered { get; set; }

        /// <summary>
        /// The length of the call.
        /// </summary>
        TimeSpan Duration { get; set; }

        string RecordedFileName { get; set; }

        DateTime CreatedTime { get; set; }
    }

    /// <summary>
    /// New is the zero default value, so a new call starts in that state.
    /// </summary>
    public enum TaCallSaveState
    {
        New,
        // Создавать беседу
        DispatchRequested,
        // Беседа не создается, но заврершить сделку не должен
        Dispatched,
        // Беседа создана.
        FinallyDispatched // Неважно, будет ли беседа, лишь бы телефонный звонок не остался незавершенным.
    }

    /// <summary>
    /// PickUp covers a call picked up from another line.
    /// </summary>
    public enum TaCallDirection
    {
        Unknown,
        Incoming,
        Outgoing,
        PickUp
    }

    public enum TaCallType
    {
        Unknown,
        Incoming,
        Outgoing,
        Internal,
        PickUp,
        External
    }

    /// <summary>
    /// The call event states in telephony terms.
    /// </summary>
    public enum TaEventState
    {
        NewChannel,
        Dial,
        Bridge,
        Hungup,
        Ringing
    }

}
