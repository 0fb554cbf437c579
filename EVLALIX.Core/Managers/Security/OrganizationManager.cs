/*
 * Maps organizations between the service model and the database entity, and adds
 * organization-specific rules on top of the generic base manager. GetEntity and GetModel copy
 * matching field lists in opposite directions. GetProviderOrganization queries the context
 * directly. ValidateOnSave adds name filters and a guard against deleting the caller's own
 * organization to the base validation.
 */
using EVLALIX.Core.Library;
using EVLALIX.Core.Library.Security;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.Models.Security;
using EVLALIX.Library.SystemModels;
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;

namespace EVLALIX.Core.Managers.Security
{
	public sealed class OrganizationManager : BaseManager<DbOrganization, Guid, Organization, EVLALIXContext>
	{
		public OrganizationManager(string SessionId) : base(SessionId)
		{
		}

		/// <summary>
		/// Updates the entity passed in or, when none is passed, creates one keyed by the model's
		/// Id; a null model returns the entity argument unchanged.
		/// </summary>
		protected override DbOrganization GetEntity(Organization organization, DbOrganization dbOrganization = null)
		{
			if (organization != null)
			{
				// The new Guid is written back onto the model itself, so the caller sees the Id
				// the entity was created with.
				if (organization.Id == Guid.Empty)
				{
					organization.Id = Guid.NewGuid();
				}
				if (dbOrganization == null)
				{
					dbOrganization = new DbOrganization(organization.Id);
				}
				dbOrganization.IsDeleted = organization.IsDeleted;
				dbOrganization.Name = organization.Name;
				dbOrganization.Type = organization.Type;
				dbOrganization.Phone = organization.Phone;
				dbOrganization.Email = organization.Email;
				dbOrganization.SectorCode = organization.SectorCode;
				dbOrganization.TaxPayerCode = organization.TaxPayerCode;
				dbOrganization.Address = organization.Address;
				dbOrganization.LegalAccount = organization.LegalAccount;
				dbOrganization.Bank = organization.Bank;
				dbOrganization.BankCode = organization.BankCode;
				dbOrganization.Region = organization.Region;
				dbOrganization.City = organization.City;
				dbOrganization.SalesPoint = organization.SalesPoint;
				dbOrganization.Notes = organization.Notes;
			}
			return dbOrganization;
		}

		protected override Organization GetModel(DbOrganization dbOrganization)
		{
			Organization organization = null;
			if (dbOrganization != null)
			{
				// The base call produces the model instance; only the organization fields are
				// copied here.
				organization = base.GetModel(dbOrganization);
				organization.Name = dbOrganization.Name;
				organization.Type = dbOrganization.Type;
				organization.Phone = dbOrganization.Phone;
				organization.Email = dbOrganization.Email;
				organization.SectorCode = dbOrganization.SectorCode;
				organization.TaxPayerCode = dbOrganization.TaxPayerCode;
				organization.Address = dbOrganization.Address;
				organization.LegalAccount = dbOrganization.LegalAccount;
				organization.Bank = dbOrganization.Bank;
				organization.BankCode = dbOrganization.BankCode;
				organization.Region = dbOrganization.Region;
				organization.City = dbOrganization.City;
				organization.SalesPoint = dbOrganization.SalesPoint;
				organization.Notes = dbOrganization.Notes;
			}
			return organization;
		}

		public Organization GetProviderOrganization()
		{
			// The provider is the organization whose Type is 0; null is returned when no such row
			// exists.
			DbOrganization dbOrganization = _DataAccess._Context.Set<DbOrganization>().FirstOrDefault(f => f.Type == 0);
			return dbOrganization != null ? this.GetModel(dbOrganization) : null;
		}

		protected override ActionResult ValidateOnSave(Organization model, Expression<Func<DbOrganization, bool>> filter = null)
		{
			ActionResult result = base.ValidateOnSave(model, filter);
			// Name filters are added only when the first base check passed and the caller supplied
			// no filter of its own.
			if (result == ActionResults.Success && filter == null)
			{
				EntityState entityState = model.EntityState;
				if (entityState == EntityState.Added)
				{
					filter = (DbOrganization s) => s.Name == model.Name;
				}
				else if (entityState == EntityState.Modified)
				{
					// Excluding the record's own Id keeps an edited organization from matching its
					// own unchanged name.
					filter = (DbOrganization s) => s.Id != model.Id && s.Name == model.Name;
				}
				else if (entityState == EntityState.Deleted && model.Id == this._User.OrganizationId)
				{
					// Deleting the organization the current user belongs to is refused before the
					// second base validation runs.
					return new ActionResult(ActionResults.NoDeleteOwnOrgn);
				}
			}
			// Base validation runs again with the filter chosen here, or with the original
			// argument when no filter was added.
			return base.ValidateOnSave(model, filter);
		}
	}
}
