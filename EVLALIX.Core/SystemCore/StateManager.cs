/*
 * Keeps an in-memory registry of signed-in sessions that maps each session id to the User model it
 * authenticated as. Two login paths check credentials against the database. Under one shared lock
 * they then register the session and drop any earlier sessions of the same user, so a user holds
 * one session at a time. Later calls look up the session to find its user, test it or resolve
 * permissions, and ClientLeave removes it. Because the registry is static, it lasts for the whole
 * process.
 */
using EVLALIX.Core.Library;
using EVLALIX.Core.Library.Security;
using EVLALIX.Core.Managers;
using EVLALIX.Core.Managers.Security;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using EVLALIX.Library.Models.Security;
using EVLALIX.Library.SystemModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace EVLALIX.Core.SystemCore
{
	public class StateManager
	{
		/// <summary>
		/// Keyed by session id; every read and write happens inside lock (syncObj).
		/// </summary>
		private static Dictionary<string, User> onlineUsers = new Dictionary<string, User>();

		private static object syncObj = new object();

		public static User Authentication(string userName, string password, string SessionId, string IPAddress = null)
		{
			User authenticatedUser;
			try
			{
				if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
				{
					throw new FaultException(ActionResults.NoLogin.ToDescription());
				}
				if (string.IsNullOrEmpty(SessionId))
				{
					throw new FaultException(ActionResults.NoSessionId.ToDescription());
				}
				using (EVLALIXContext evlalixContext = (new DataAccessHelper<EVLALIXContext>())._Context)
				{
					// SingleOrDefault throws if two users share the name, and like every other
					// failure here that is rethrown below as a FaultException carrying only the
					// message.
					DbUser dbUser = (
						from user in evlalixContext.Set<DbUser>()
						where user.UserName == userName
						select user).SingleOrDefault();
					if (dbUser == null || !dbUser.ComparePassword(password))
					{
						throw new FaultException(ActionResults.NoLogin.ToDescription());
					}
					if (!string.IsNullOrWhiteSpace(dbUser.IPAddress) && !string.IsNullOrWhiteSpace(IPAddress) && !dbUser.IPAddress.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries).Contains(IPAddress))
					{
						throw new FaultException("У Вас нет доступа с данного IP адреса.");
					}
					if (dbUser.IsDeleted)
					{
						throw new FaultException(ActionResults.UserIsInactive.ToDescription());
					}
					lock (syncObj)
					{
						User user = null;
						// A session id that is already registered is rejected rather than bound to
						// another login.
						if (!onlineUsers.ContainsKey(SessionId))
						{
							// Earlier sessions of the same user are evicted, so a new login ends
							// any previous one.
							foreach (string staleSessionId in (
								from u in onlineUsers
								where u.Value.Id == dbUser.Id
								select u.Key).ToList())
							{
								if (staleSessionId == null)
								{
									continue;
								}
								onlineUsers.Remove(staleSessionId);
							}
							// The cached model is used only when the cache is validated and its
							// checksum matches this user's; otherwise the model is built again.
							user = ((!UserManager.IsCacheValidated || UserManager.CacheCheckSum != UserManager.GetCheckSum(dbUser.Id)) ? UserManager.GetModel(dbUser.Id) : UserManager.CachedModels[dbUser.Id]);
							user.IPAddress = IPAddress;
							onlineUsers.Add(SessionId, user);
						}
						else
						{
							throw new FaultException(ActionResults.NoMultiSessionsOfUsers.ToDescription());
						}
						authenticatedUser = user;
					}
				}
			}
			catch (Exception exception)
			{
				throw new FaultException(exception.Message);
			}
			return authenticatedUser;
		}

		public static User AuthenticationWithPIN(string pin, string SessionId)
		{
			User authenticatedUser;
			try
			{
				if (string.IsNullOrEmpty(pin))
				{
					throw new FaultException(ActionResults.NoLogin.ToDescription());
				}
				if (string.IsNullOrEmpty(SessionId))
				{
					throw new FaultException(ActionResults.NoSessionId.ToDescription());
				}
				using (EVLALIXContext evlalixContext = (new DataAccessHelper<EVLALIXContext>())._Context)
				{
					// The PIN is matched against the user's IPAddress column, and unlike the
					// password path this one stamps no IP on the model.
					DbUser dbUser = (
						from user in evlalixContext.Set<DbUser>()
						where user.IPAddress == pin
						select user).SingleOrDefault();
					if (dbUser == null)
					{
						throw new FaultException(ActionResults.NoLogin.ToDescription());
					}
					if (dbUser.IsDeleted)
					{
						throw new FaultException(ActionResults.UserIsInactive.ToDescription());
					}
					lock (syncObj)
					{
						if (onlineUsers.ContainsKey(SessionId))
						{
							throw new FaultException(ActionResults.NoMultiSessionsOfUsers.ToDescription());
						}
						foreach (string staleSessionId in (
							from u in onlineUsers
							where u.Value.Id == dbUser.Id
							select u.Key).ToList())
						{
							if (staleSessionId == null)
							{
								continue;
							}
							onlineUsers.Remove(staleSessionId);
						}
						User model = (!UserManager.IsCacheValidated || UserManager.CacheCheckSum != UserManager.GetCheckSum(dbUser.Id)) ? UserManager.GetModel(dbUser.Id) : UserManager.CachedModels[dbUser.Id];
						onlineUsers.Add(SessionId, model);
						authenticatedUser = model;
					}
				}
			}
			catch (Exception exception)
			{
				throw new FaultException(exception.Message);
			}
			return authenticatedUser;
		}

		public static void ClientLeave(string SessionId)
		{
			lock (syncObj)
			{
				if (onlineUsers.ContainsKey(SessionId))
				{
					onlineUsers.Remove(SessionId);
				}
			}
		}

		internal static RolePermission GetUserPermission(string SessionId, ProtectedObject ProtectedObject)
		{
			RolePermission rolePermission;
			lock (syncObj)
			{
				if (!onlineUsers.ContainsKey(SessionId))
				{
					rolePermission = new RolePermission()
					{
						ProtectedObject = ProtectedObject,
						AllowCreate = false,
						AllowDelete = false,
						AllowNavigate = false,
						AllowRead = false,
						AllowWrite = false
					};
				}
				else
				{
					// A session that is unknown, or whose user has no entry for this object
					// (matched by Id), gets a permission with every Allow flag false.
					rolePermission = (
						from w in onlineUsers[SessionId].Permissions
						where w.ProtectedObject.Id == ProtectedObject.Id
						select w).FirstOrDefault() ?? new RolePermission()
					{
						ProtectedObject = ProtectedObject,
						AllowCreate = false,
						AllowDelete = false,
						AllowNavigate = false,
						AllowRead = false,
						AllowWrite = false
					};
				}
			}
			return rolePermission;
		}

		internal static User GetUserBySessionId(string SessionId)
		{
			User user;
			lock (syncObj)
			{
				user = (onlineUsers.ContainsKey(SessionId) ? onlineUsers[SessionId] : null);
			}
			return user;
		}

		public static bool IsValidSessionId(string SessionId)
		{
			bool isValid;
			lock (syncObj)
			{
				isValid = onlineUsers.ContainsKey(SessionId);
			}
			return isValid;
		}

		/// <summary>
		/// Returns true only when the credentials match and that user name currently has a live
		/// session; wrong credentials return false before the lock is taken.
		/// </summary>
		public static bool IsValidUser(string userName, string password)
		{
			bool isOnline;
			using (EVLALIXContext evlalixContext = (new DataAccessHelper<EVLALIXContext>())._Context)
			{
				DbUser dbUser = evlalixContext.Set<DbUser>().SingleOrDefault(user => user.UserName == userName);
				if (dbUser == null || !dbUser.ComparePassword(password))
				{
					return false;
				}
			}
			lock (syncObj)
			{
				isOnline = onlineUsers.Values.Any(f => f.UserName == userName);
			}
			return isOnline;
		}

		public static List<User> OnlineUsers()
		{
			List<User> list;
			lock (syncObj)
			{
				// A copied list is returned so callers can enumerate it after the lock is
				// released.
				list = (
					from s in onlineUsers
					select s.Value).ToList();
			}
			return list;
		}
	}
}
