/*
 * Reads the sensitive-information audit journal for a session user and returns it as pages of
 * models with readable labels. The constructor checks the session and loads the user and the
 * user's permission on this journal. Both public GetPage overloads check that permission before
 * they query. Each overload narrows the audit rows and passes them, with their count, to the
 * private GetPage, which orders them newest first, clamps the page and maps the rows with
 * GetModel. Translate then replaces object ids, property names, and enum or boolean values with
 * display text. Failures are logged with the session user and rethrown as a FaultException
 * carrying the message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using EVLALIX.Core.Library.Audit;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.Models.Audit;
using EVLALIX.Library.SystemModels;
using DbSensitiveInformationAudit = EVLALIX.Core.Library.Audit.DbSensitiveInformationAudit;
using DbProtectedObject = EVLALIX.Core.Library.Security.DbProtectedObject;
using DbUser = EVLALIX.Core.Library.Security.DbUser;
using SensitiveInformationAudit = EVLALIX.Library.Models.Audit.SensitiveInformationAudit;
using SensitiveInformationAuditData = EVLALIX.Library.Models.Audit.SensitiveInformationAuditData;
using EVLALIX.Core.Library;

namespace EVLALIX.Core.Managers.Security
{
    /// <summary>
    /// Класс для управления журналом аудита ИВ
    /// </summary>
    public class SensitiveInformationAuditManager
    {
        #region Поля и конструкторы


        /// <summary>
        /// Supplies the database context used by every query in this class; the constructor creates
        /// it once per manager.
        /// </summary>
        private DataAccessHelper<EVLALIXContext>
            _AccessHelper;

        /// <summary>
        /// Session user resolved in the constructor; Logger.Write receives it so that failures are
        /// logged against that user.
        /// </summary>
        private EVLALIX.Library.Models.Security.User
            _User = null;

        /// <summary>
        /// Rights on the audit journal itself; both public GetPage overloads refuse to read unless
        /// AllowNavigate is set.
        /// </summary>
        private EVLALIX.Library.Models.Security.RolePermission
            _Permission = null;

        private string _SessionId = string.Empty;


        /// <summary>
        /// Конструктор для создания экземпляра менеджера
        /// </summary>
        public SensitiveInformationAuditManager(string
            SessionId)
        {
            _AccessHelper =
                new DataAccessHelper<EVLALIXContext>();

            // An invalid session stops construction with a FaultException, so a constructed
            // manager has had _User and _Permission assigned from the same session.
            if (StateManager.IsValidSessionId(SessionId))
            {
                _SessionId = SessionId;
                _User =
                    StateManager.GetUserBySessionId(SessionId);
                // The permission is looked up by the full type name of the audit entity, so rights
                // are granted on the journal as a protected object.
                _Permission =
                    StateManager.GetUserPermission(SessionId,
                        new ProtectedObject{Id=typeof(DbSensitiveInformationAudit).FullName});
            }
            else
            {
                throw new FaultException(EnumHelper.ToDescription(EVLALIX.Library.Enums.ActionResults.InvalidSession));
            }
        }

        #endregion

        #region Вспомогательные методы

        /// <summary>
        /// Maps one stored audit row and its detail rows to a model, returning null for a null
        /// entity. ProtectedObjectName is filled with the raw protected-object id here; Translate
        /// uses that id as its grouping key and later swaps it for the object's name.
        /// </summary>
        private SensitiveInformationAudit GetModel
            (DbSensitiveInformationAudit entity)
        {
            SensitiveInformationAudit result = null;

            if (entity != null)
            {
                result = new SensitiveInformationAudit();

                result.Id = entity.Id;
                result.UserName = entity.UserName;
                result.IPAddress = entity.IPAddress;
                result.ModifiedOn = entity.ModifiedOn;
                result.Action = entity.Action;
                result.ProtectedObjectName = entity.ProtectedObjectId;

                // ToList materializes the related detail rows before they are copied one by one
                // into the model's list.
                foreach (var auditData in
                    entity.SensitiveInformationAuditDatas.ToList())
                {
                    result.SensitiveInformationAuditDatas.Add(new SensitiveInformationAuditData { 
                     Id = auditData.Id,
                     PropertyName = auditData.PropertyName,
                     OldValue = auditData.OldValue,
                     NewValue = auditData.NewValue});
                }
            }

            return result;
        }

        /// <summary>
        /// Orders the rows newest first, normalizes the requested page and returns that page with
        /// the mapped models. A totalCount of zero is treated as unknown and recounted from the
        /// collection.
        /// </summary>
        private PageList<SensitiveInformationAudit>
            GetPage(Page page, IQueryable<DbSensitiveInformationAudit> collection, int totalCount = 0)
        {
            try
            {
                PageList<SensitiveInformationAudit>
                    result = null;

                if (totalCount == 0)
                {
                    totalCount =
                        collection.Count();
                }

                // A missing page means the first page of 20 rows.
                if (page == null)
                {
                    page = new Page { Index = 1, Size = 20 };
                }

                var
                    orderedData =
                        collection.OrderByDescending(o => o.ModifiedOn);

                // page is non-null here because of the default above, so this block always runs.
                if (page != null)
                {
                    //Вычислим общее количество страниц
                    var
                        commonCount =
                            orderedData.Count();

                    // A zero size would divide by zero in the page count below, so it falls back
                    // to 20.
                    if (page.Size == 0)
                    {
                        page.Size = 20;
                    }

                    // Ceiling division: 45 rows at size 20 give 45 / 20 = 2, plus 1 for the
                    // remainder of 5, so 3 pages.
                    var
                        pageCount =
                            commonCount / page.Size
                            +
                            (
                                commonCount % page.Size == 0
                                    ? 0
                                    : 1
                            );

                    if (page.Index < 1)
                    {
                        page.Index = 1;
                    }

                    // An index past the last page restarts at page 1 rather than the last page.
                    // With no rows, pageCount is 0, so the index also becomes 1 and an empty list
                    // is returned.
                    if (page.Index > pageCount)
                    {
                        page.Index = 1;
                    }

                    // Page 3 of size 20 skips 40 rows and takes up to 20, so with 45 rows it
                    // yields the last 5.
                    var
                        models = orderedData
                            .Skip((page.Index - 1) * page.Size)
                                .Take(page.Size).ToList();

                    var
                        list =
                            new List<SensitiveInformationAudit>();

                    foreach (var model in models)
                    {
                        var
                            sensitiveInformationAudit =
                                GetModel(model);

                        list.Add(sensitiveInformationAudit);
                    }

                    // The adjusted page object, not the original request values, goes into the
                    // result together with both counts.
                    result =
                        new PageList<SensitiveInformationAudit>(page, totalCount, commonCount, list);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any failure, including one during mapping, is logged and rethrown as a
                // FaultException carrying only the message.
                Logger.Write(ex, _User);
                throw new FaultException(ex.Message);
            }
        }

        #endregion

        #region Методы представленяюшие операции без изменения состояния

        /// <summary>
        /// Returns the audit history of one audited record, identified by its AuditedObjectId,
        /// after checking the navigate right.
        /// </summary>
        public PageList<SensitiveInformationAudit>
            GetPage(Page page, Guid rowguid)
        {
            if (_Permission.AllowNavigate)
            {
                try
                {
                    var
                       data =
                           _AccessHelper._Context.Set<DbSensitiveInformationAudit>()
                            .Where(w => w.AuditedObjectId == rowguid);

                    // The count is taken here so that the private GetPage does not recount and so
                    // that an empty history skips translation.
                    var
                        totalCount =
                            data.Count();

                    var
                        auditPage =
                            GetPage(page, data, totalCount);

                    // Translate touches only the rows of the returned page, so its lookups grow
                    // with the page size, not with the whole history.
                    if (totalCount > 0)
                    {
                        Translate(auditPage);
                    }
                    
                    return auditPage;
                }
                catch (Exception ex)
                {
                    Logger.Write(ex, _User);
                    throw new FaultException(ex.Message);
                }
            }
            else
            {
                // Without the navigate right nothing is queried, and the caller gets a
                // FaultException with the permission-error description.
                throw new FaultException(EnumHelper.ToDescription(EVLALIX.Library.Enums.ActionResults.InvalidPermission));
            }
        }

        /// <summary>
        /// Получение страницы сжурналом аудита
        /// </summary>
        /// <param name="page">страница</param>
        /// <param name="dateFrom">Дата с</param>
        /// <param name="dateTo">Дата по</param>
        /// <param name="userId">Идентификатор пользователя</param>
        /// <param name="action">Событие аудита</param>
        /// <param name="protectedObjectId">Объект мониторинга</param>
        /// <returns></returns>
        public PageList<SensitiveInformationAudit>
            GetPage(Page page, DateTime dateFrom, 
            DateTime dateTo, Guid? userId, SensitiveInformationAuditAction? action, string protectedObjectId)
        {
            if (_Permission.AllowNavigate)
            {
                try
                {
                    // Both date bounds are inclusive, so rows stamped exactly at dateFrom or
                    // dateTo are kept.
                    var
                      data =
                          _AccessHelper._Context.Set<DbSensitiveInformationAudit>()
                            .Where(w=>w.ModifiedOn >=dateFrom && w.ModifiedOn<=dateTo);

                    // Audit rows store a user name, not a user id, so the id is first resolved to
                    // a user and the rows are filtered on that name. An id that matches no user
                    // leaves the rows unfiltered by user.
                    if (userId != null)
                    {
                        var user = _AccessHelper._Context.Set<DbUser>().SingleOrDefault(s => s.Id == userId.Value);
                        if (user != null)
                        {
                            data = data.Where(w => w.UserName == user.UserName);
                        }
                    }

                    if (action != null)
                    {
                        // The action is compared as integers, so the query matches on the stored
                        // numeric value.
                        data = data.Where(w => (int)w.Action == (int)action.Value);
                    }

                    // A null, empty or whitespace-only object id means no filter on the monitored
                    // object.
                    if (!string.IsNullOrWhiteSpace(protectedObjectId))
                    {
                        data = data.Where(w => w.ProtectedObjectId == protectedObjectId);
                    }

                    var
                       totalCount =
                            data.Count();

                    var
                        auditPage =
                            GetPage(page, data, totalCount);

                    if (totalCount >0)
                    {
                        Translate(auditPage);
                    }

                    return auditPage;
                }
                catch (Exception ex)
                {
                    Logger.Write(ex, _User);
                    throw new FaultException(ex.Message);
                }
            }
            else
            {
                throw new FaultException(EnumHelper.ToDescription(EVLALIX.Library.Enums.ActionResults.InvalidPermission));
            }
        }

        /// <summary>
        /// Перевод наименований события аудита, свойств сущности и объекта мониторинга
        /// </summary>
        /// <param name="page"></param>
        private void Translate(PageList<SensitiveInformationAudit> page)
        {
            //Сгруппируем объекты мониторинга
            var
               groups =
                   page.Collection.GroupBy(g => g.ProtectedObjectName).ToList();

            // Rows are grouped by ProtectedObjectName, which still holds the protected-object id
            // from GetModel, so each monitored object is read from the database once per page.
            foreach (var group in groups)
            {
                //Получим объект мониторинга
                var
                  monitoringObject =
                      _AccessHelper._Context.Set<DbProtectedObject>()
                          .SingleOrDefault(s => s.Id == group.Key);
                // When the object or its model type cannot be found, the rows of that group keep
                // the raw id and their untranslated property names and values.
                if (monitoringObject != null)
                {
                    //Представление объекта мониторинга
                    var
                        type = GetType(monitoringObject.ModelId);
                    if (type != null)
                    {
                        //Получим атрибуты свойств
                        foreach (var item in group)
                        {
                            item.ProtectedObjectName = monitoringObject.Name;
                            foreach (var
                                auditData in item.SensitiveInformationAuditDatas)
                            {
                                // The audited property name is looked up on the model type by
                                // reflection; a name with no matching public property goes to the
                                // ChangeDate case below.
                                var
                                    property =
                                        type.GetProperty(auditData.PropertyName);

                                if (property != null)
                                {
                                    var
                                        attributes =
                                            property.GetCustomAttributes(typeof(DisplayNameAttribute), false).ToList();

                                    // The first DisplayNameAttribute on the property replaces the
                                    // technical name with its display text.
                                    if (attributes != null && attributes.Count > 0)
                                    {
                                        if (attributes[0] is DisplayNameAttribute)
                                        {
                                            auditData.PropertyName = (attributes[0] as DisplayNameAttribute).DisplayName;
                                        }
                                    }

                                    // Enum values are stored as member names. A stored value equal
                                    // to a member's ToString() is replaced by that member's
                                    // description, for the old and new values separately.
                                    if (property.PropertyType.IsEnum)
                                    {
                                        foreach (var enumValue in
                                            Enum.GetValues(property.PropertyType))
                                        {
                                            if (enumValue.ToString() == auditData.NewValue)
                                            {
                                                auditData.NewValue =
                                                    EnumHelper.GetEnumDescription((enumValue as Enum));
                                            }

                                            if (enumValue.ToString() == auditData.OldValue)
                                            {
                                                auditData.OldValue =
                                                    EnumHelper.GetEnumDescription((enumValue as Enum));
                                            }
                                        }
                                    }
                                    else if (
                                        property.PropertyType == typeof(bool))
                                    {
                                        // ToUpper makes the comparison case-insensitive, so a
                                        // stored "True" becomes the yes label, and any other
                                        // value, including "False" or an empty string, becomes the
                                        // no label.
                                        if (auditData.OldValue.ToUpper() == "TRUE")
                                        {
                                            auditData.OldValue = "Да";
                                        }
                                        else
                                        {
                                            auditData.OldValue = "Нет";
                                        }

                                        if (auditData.NewValue.ToUpper() == "TRUE")
                                        {
                                            auditData.NewValue = "Да";
                                        }
                                        else
                                        {
                                            auditData.NewValue = "Нет";
                                        }
                                    }
                                }
                                else
                                {
                                    // When no property matches and the stored name is ChangeDate,
                                    // its display name is set here directly.
                                    if (string.Equals(auditData.PropertyName, "ChangeDate"))
                                    {
                                        auditData.PropertyName = "Дата изменения";
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Looks the type up in the assembly named after its namespace ("A.B.Model" in assembly
        /// "A.B"), then in the loaded assemblies. Returns null when the type cannot be found, and
        /// callers skip translation in that case.
        /// </summary>
        private static Type GetType(string typeFullName)
        {
            // A name without a dot, or one whose only dot is its first character, leaves the
            // assembly name empty.
            var
                assemblyNameIndex =
                    typeFullName.LastIndexOf(".");

            string
                assemblyName =
                    string.Empty;

            if (assemblyNameIndex > 0)
            {
                assemblyName =
                    typeFullName.Substring(0, assemblyNameIndex);
            }



            // Loaded assemblies are searched in order, and the first one that defines the full
            // name wins.
            return Type.GetType(typeFullName + ", " + assemblyName)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeFullName)).FirstOrDefault(t => t != null);
        }
        #endregion
    }
}
