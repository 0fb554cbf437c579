/*
 * Lists the outcome codes that managers return, each with a Russian [Description] text that
 * EnumHelper.GetEnumDescription turns into display text. Success is pinned to 0 and every other
 * member takes the next number in declaration order, so ValidMinSize is 1 and AccessDenied is 2.
 */
using System.ComponentModel;

namespace EVLALIX.Library.Enums
{
    /// <summary>
    /// Outcome codes of the managers. Success means no error.
    /// </summary>
    public enum ActionResults
    {
        /// <summary>
        /// Program.Check compares a result only against this value, and any other code makes it
        /// throw.
        /// </summary>
        [Description("Операция выполнена успешно")]
        Success = 0,

        /// <summary>
        /// The codes after Success are numbered implicitly, so inserting a member here renumbers
        /// every later one, and any stored or compared numeric value would then point at a
        /// different code.
        /// </summary>
        [Description("Размер стола должен быть не меньше 40")]
        ValidMinSize,
        [Description("Доступ запрещен")]
        AccessDenied,
        [Description("Нельзя удалить группу администраторов")]
        AdminGroupRemoveFailed,
        [Description("Не удалось создать базу данных")]
        COULD_NOT_CREATE_DB,
        [Description("Товар нельзя продать")]
        CanNotSell,
        [Description("Ошибка при создании контекста данных")]
        CreateDataContextOnDaoError,
        [Description("Такая запись уже существует")]
        DuplicateItem,
        [Description("Запись удалена")]
        EntityDeleted,
        [Description("Запись не найдена")]
        EntityNotFound,
        [Description("Нельзя удалить роль администратора")]
        Error_RoleManager_DeleteAdministrator,
        [Description("Роль не найдена")]
        Error_RoleManager_RecordNotExist,
        [Description("Внутренняя ошибка")]
        ExceptionInternal,
        [Description("Произошла ошибка")]
        ExceptionRaised,
        [Description("Неверные входные данные")]
        InvalidInput,
        [Description("Неверное разрешение")]
        InvalidPermission,
        [Description("Сеанс недействителен")]
        InvalidSession,
        [Description("Неверный идентификатор сеанса")]
        InvalidSessionID,
        [Description("Нельзя удалить свою организацию")]
        NoDeleteOwnOrgn,
        [Description("Неверное имя пользователя или пароль")]
        NoLogin,
        [Description("Пользователь уже работает в другом сеансе")]
        NoMultiSessionsOfUsers,
        [Description("Нет идентификатора сеанса")]
        NoSessionId,
        [Description("Есть зависимые записи")]
        ObjectNotFoundDependant,
        [Description("Запись не найдена в базе данных")]
        ObjectNotFoundInDB,
        [Description("Другая ошибка")]
        OtherException,
        [Description("Пароль не может быть пустым")]
        PasswordEmpty,
        [Description("Нет прав")]
        PermissionDenied,
        [Description("Нет прав на создание")]
        PermissionDeniedCreate,
        [Description("Нет прав на удаление")]
        PermissionDeniedDelete,
        [Description("Нет прав на чтение")]
        PermissionDeniedRead,
        [Description("Нет прав на изменение")]
        PermissionDeniedWrite,
        [Description("Неизвестная ошибка")]
        UnknownErrorCode,
        /// <summary>
        /// As the thirty-third member, counting Success as 0, UserIsInactive has the value 32.
        /// </summary>
        [Description("Пользователь отключен")]
        UserIsInactive
    }
}
