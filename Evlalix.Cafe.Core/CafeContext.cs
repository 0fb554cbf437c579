/*
 * Defines the Entity Framework model for the cafe database on top of the shared EVLALIXContext,
 * plus the first-run data for a new database in MyInitializer. The constructor opens with
 * AppSettings.ConnectionString and turns automatic initialization off, so an ordinary context
 * neither creates nor checks the schema. MyInitializer.Seed runs only after
 * CreateDatabaseIfNotExists has built the database. It registers protected objects and adds
 * cashiers, a hall and workshops, then a demo menu read from disk, then three roles with
 * permissions and default users. OnModelCreating drops cascade deletes and fixes the precision of
 * decimal columns.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.IO;
using System.Linq;
using Evlalix.Cafe.Core.Library;
using EVLALIX.Core.Helpers;
using EVLALIX.Core.Library;
using EVLALIX.Core.Library.Security;
using EVLALIX.Core.Managers.Security;
using EVLALIX.Core.SystemCore;
using EVLALIX.Library.Enums;
using Evlalix.Cafe.Library.Models;

#endregion

namespace Evlalix.Cafe.Core
{
    /// <summary>
    /// Entity Framework context for the cafe schema, built on the shared EVLALIXContext and opened
    /// with AppSettings.ConnectionString, so that value must be loaded before any context is
    /// created.
    /// </summary>
    internal class CafeContext : EVLALIXContext
    {
        /// <summary>
        /// AppSettings.ConnectionString is read at construction, so LoadConnectionString must have
        /// run before the first context is created.
        /// </summary>
        public CafeContext() : base(AppSettings.ConnectionString)
        {
            // A null initializer means EF runs no database creation or model check when this
            // context opens, so the schema has to exist already.
            Database.SetInitializer<CafeContext>(null);
        }

        /// <summary>
        /// Rows of key and value settings that SettingManager reads and writes by Key.
        /// </summary>
        public DbSet<DbSetting> _Settings { get; set; }

        public DbSet<DbShop> Shops { get; set; }
        public DbSet<DbFoodCategory> FoodCategories { get; set; }
        public DbSet<DbFood> Foods { get; set; }
        public DbSet<DbTechCardIngredient> TechCardIngredients { get; set; }
        public DbSet<DbComboItem> ComboItems { get; set; }
        public DbSet<DbTableHall> TableHalls { get; set; }
        public DbSet<DbTable> Tables { get; set; }
        public DbSet<DbClient> Clients { get; set; }
        public DbSet<DbOrderItem> OrderItems { get; set; }
        public DbSet<DbOrder> Orders { get; set; }
        public DbSet<DbProductFlow> ProductFlows { get; set; }
        public DbSet<DbPayment> Payments { get; set; }
        public DbSet<DbCashier> Cashiers { get; set; }
        public DbSet<DbSession> Sessions { get; set; }
        public DbSet<ItemImage> ItemImages { get; set; }
        /// <summary>
        /// CreateDatabaseIfNotExists calls Seed only after it has just created the database, so
        /// AfterCreate runs once, against an empty database.
        /// </summary>
        internal class MyInitializer : CreateDatabaseIfNotExists<CafeContext>
        {
            protected override void Seed(CafeContext context)
            {
                AfterCreate(context);
                base.Seed(context);
            }

            /// <summary>
            /// Order matters. Protected objects must exist before the permission loops read them,
            /// and categories are saved before their foods. An organization must exist by the time
            /// users are created, because those lookups call First(), which throws on an empty set.
            /// </summary>
            internal void AfterCreate(CafeContext context)
            {
                // Each call records a model type under a display name and a group. The group later
                // decides what each role may do with that object.
                PrimaryData.InsertProtectedObject(context, typeof(DbShop), typeof(Shop), "Цех", ProtectedObjectGroup.Setting);
                PrimaryData.InsertProtectedObject(context, typeof(DbFoodCategory), typeof(FoodCategory), "Категория товара", ProtectedObjectGroup.Setting);
                PrimaryData.InsertProtectedObject(context, typeof(DbFood), typeof(Food), "Товар", ProtectedObjectGroup.Setting);
                PrimaryData.InsertProtectedObject(context, typeof(DbTable), typeof(Table), "Стол", ProtectedObjectGroup.Setting);
                PrimaryData.InsertProtectedObject(context, typeof(DbOrderItem), typeof(OrderItem), "Товар заказа", ProtectedObjectGroup.Transaction);
                PrimaryData.InsertProtectedObject(context, typeof(DbOrder), typeof(Order), "Заказ", ProtectedObjectGroup.Transaction);
                PrimaryData.InsertProtectedObject(context, typeof(DbPayment), typeof(Payment), "Платёж", ProtectedObjectGroup.Transaction);
                PrimaryData.InsertProtectedObject(context, typeof(DbProductFlow), typeof(ProductFlow), "Движение товара", ProtectedObjectGroup.Transaction);
                // These Adds and the shops below are committed by the first SaveChanges inside the
                // menu loop, or by the one after it when there is no Menu folder.
                context.Set<DbCashier>().Add(new DbCashier("Касса 1"));
                context.Set<DbCashier>().Add(new DbCashier("Касса 2"));
                context.Set<DbTableHall>().Add(new DbTableHall("Основной"));

                var shopNames = new List<string> {
                    "Бар",
                    "Кухня",
                    "Салат",
                    "Кабаб",
                    "Склад"
                };

                foreach(var item in shopNames)
                {
                    // PrinterName starts empty, so no workshop has a printer assigned until one is
                    // configured.
                    var shop = new DbShop { Name = item, PrinterName = string.Empty };
                    context.Set<DbShop>().Add(shop);
                }

                // заливаем демоку сразу
                var menuPath = "Menu";
                try
                {
                    if (Directory.Exists(menuPath))
                    {
                        var categoryDirectories = Directory.GetDirectories(menuPath, "*", SearchOption.TopDirectoryOnly);
                        // sortOrder counts up from 0 in the order Directory.GetDirectories returns
                        // the folders, which is not guaranteed to be alphabetical.
                        int sortOrder = 0;
                        foreach (var cp in categoryDirectories)
                        {
                            var di = new DirectoryInfo(cp);

                            var category = new DbFoodCategory
                                               {
                                                   Name = di.Name.ToUpper(),
                                                   SortOrder = sortOrder++,
                                                   ImageId = Path.Combine(cp, "_category.png")
                                               };
                            context.Set<DbFoodCategory>().Add(category);
                            // Saving here, before any food is added, lets category.Id carry its
                            // stored value when the foods copy it into CategoryId.
                            context.SaveChanges();
                            if (Directory.Exists(cp))
                            {
                                var files = Directory.GetFiles(cp);
                                foreach (var fp in files)
                                {
                                    // An error for a single file is swallowed, so one bad file
                                    // does not stop the rest of the folder. An error outside this
                                    // try, such as an unreadable folder, ends the whole menu
                                    // import but not the seeding.
                                    try
                                    {
                                        // The category image sits in the same folder and is
                                        // skipped so it is not also loaded as a food. The check
                                        // compares exact paths as GetFiles returns them.
                                        if (fp == Path.Combine(cp, "_category.png"))
                                        {
                                            continue;
                                        }

                                        var fi = new FileInfo(fp);

                                        var fileName = fi.Name;
                                        var name = Path.GetFileNameWithoutExtension(fileName);
                                        // Whatever the file holds, every demo food gets a new
                                        // Guid, price 1000, cost and rest 0, and ShopId 1. Only
                                        // the file name supplies its name.
                                        var item = new DbFood(Guid.NewGuid())
                                                       {
                                                           Name = name.ToUpper(),
                                                           ImageId = Path.Combine(cp, fileName),
                                                           CategoryId = category.Id,
                                                           CostPrice = 0,
                                                           Price = 1000,
                                                           Rest = 0,
                                                           ShopId = 1
                                                       };
                                        context.Set<DbFood>().Add(item);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // пропускаем, если не можем залить из-за ошибок файловой системы
                }

                // Commits the foods of the last category, since earlier ones were committed by the
                // next category's SaveChanges. When no menu was loaded, it commits the cashiers,
                // hall and shops instead.
                context.SaveChanges();

                // The permission loops below read the whole protected object table, so any objects
                // this call adds also get role permissions.
                PrimaryData.InsertPrimaryData(context);


                //  Менеджер
                DbRole role = new DbRole(Guid.NewGuid()) { Name = "Менеджер" };
                context.Set<DbRole>().Add(role);
                // Committing the role before building permissions means the role row exists when
                // each permission refers to role.Id.
                context.SaveChanges();
                // Each protected object gets one permission row for this role, starting from the
                // object's own capability flags. ToList loads them all first, so the loop adds
                // rows while no query is still open.
                foreach (var ob in context.Set<DbProtectedObject>().ToList())
                {
                    var rolepermission = new DbRolePermission(Guid.NewGuid())
                                             {
                                                 AllowCreate = ob.IsCreatable,
                                                 AllowDelete = ob.IsDeletable,
                                                 AllowNavigate = ob.IsNavigatable,
                                                 AllowRead = ob.IsReadable,
                                                 AllowWrite = ob.IsWriteable,
                                                 RoleId = role.Id,
                                                 ProtectedObjectId = ob.Id
                                             };
                    // Objects in group None lose create, delete and write. Write stays on only for
                    // the user type, found by comparing ob.Id with typeof(DbUser).FullName. The
                    // other listed groups, and any group not listed, keep the object's flags
                    // unchanged.
                    switch (ob.Group)
                    {
                        case ProtectedObjectGroup.None:
                            rolepermission.AllowCreate = false;
                            rolepermission.AllowDelete = false;
                            rolepermission.AllowWrite = false;
                            if (ob.Id == typeof(DbUser).FullName)
                            {
                                rolepermission.AllowWrite = true;
                            }
                            break;
                        case ProtectedObjectGroup.Setting:
                        case ProtectedObjectGroup.Transaction:
                        case ProtectedObjectGroup.TransactionItem:
                        case ProtectedObjectGroup.Report:
                            rolepermission.AllowCreate = rolepermission.AllowCreate;
                            rolepermission.AllowDelete = rolepermission.AllowDelete;
                            rolepermission.AllowNavigate = rolepermission.AllowNavigate;
                            rolepermission.AllowRead = rolepermission.AllowRead;
                            rolepermission.AllowWrite = rolepermission.AllowWrite;
                            break;
                    }
                    context.Set<DbRolePermission>().Add(rolepermission);
                }
                context.SaveChanges();
                // The manager is tied to the first organization returned and gets
                // SecurityClassification 1; the cashier below gets 2 and waiters 0.
                DbOrganization org = context.Set<DbOrganization>().First();
                DbUser user = new DbUser(Guid.NewGuid())
                                  {
                                      Name = "Менеджер",
                                      UserName = "manager",
                                      OrganizationId = org.Id,
                                      RoleId = role.Id,
                                      SecurityClassification = 1
                                  };
                // InsertUser stores the user with a fixed initial password, given as the third
                // argument.
                PrimaryData.InsertUser(context, user, "0000");



                // Кассир
                role = new DbRole(Guid.NewGuid())
                           {
                               Name = "Кассир"
                           };
                context.Set<DbRole>().Add(role);
                context.SaveChanges();
                // Same permission rules as the manager role. The cashier differs only in role
                // name, user name and SecurityClassification.
                foreach (var ob in context.Set<DbProtectedObject>().ToList())
                {
                    var rolepermission = new DbRolePermission(Guid.NewGuid())
                                             {
                                                 AllowCreate = ob.IsCreatable,
                                                 AllowDelete = ob.IsDeletable,
                                                 AllowNavigate = ob.IsNavigatable,
                                                 AllowRead = ob.IsReadable,
                                                 AllowWrite = ob.IsWriteable,
                                                 RoleId = role.Id,
                                                 ProtectedObjectId = ob.Id
                                             };
                    switch (ob.Group)
                    {
                        case ProtectedObjectGroup.None:
                            rolepermission.AllowCreate = false;
                            rolepermission.AllowDelete = false;
                            rolepermission.AllowWrite = false;
                            if (ob.Id == typeof(DbUser).FullName)
                            {
                                rolepermission.AllowWrite = true;
                            }
                            break;
                        case ProtectedObjectGroup.Setting:
                        case ProtectedObjectGroup.Transaction:
                        case ProtectedObjectGroup.TransactionItem:
                        case ProtectedObjectGroup.Report:
                            rolepermission.AllowCreate = rolepermission.AllowCreate;
                            rolepermission.AllowDelete = rolepermission.AllowDelete;
                            rolepermission.AllowNavigate = rolepermission.AllowNavigate;
                            rolepermission.AllowRead = rolepermission.AllowRead;
                            rolepermission.AllowWrite = rolepermission.AllowWrite;
                            break;
                    }
                    context.Set<DbRolePermission>().Add(rolepermission);
                }
                context.SaveChanges();
                org = context.Set<DbOrganization>().First();
                user = new DbUser(Guid.NewGuid())
                           {
                               Name = "Кассир",
                               UserName = "kassa",
                               OrganizationId = org.Id,
                               RoleId = role.Id,
                               SecurityClassification = 2
                           };
                PrimaryData.InsertUser(context, user, "0000");

                // Официант
                role = new DbRole(Guid.NewGuid())
                           {
                               Name = "Официант"
                           };
                context.Set<DbRole>().Add(role);
                context.SaveChanges();
                foreach (var ob in context.Set<DbProtectedObject>().ToList())
                {
                    var rolepermission = new DbRolePermission(Guid.NewGuid())
                                             {
                                                 AllowCreate = ob.IsCreatable,
                                                 AllowDelete = ob.IsDeletable,
                                                 AllowNavigate = ob.IsNavigatable,
                                                 AllowRead = ob.IsReadable,
                                                 AllowWrite = ob.IsWriteable,
                                                 RoleId = role.Id,
                                                 ProtectedObjectId = ob.Id
                                             };
                    // Waiters also lose create, delete and write on Setting objects. In that
                    // branch the DbUser check is followed by AllowWrite = false, so write ends off
                    // for every Setting object, while read and navigate keep the object's flags.
                    switch (ob.Group)
                    {
                        case ProtectedObjectGroup.None:
                            rolepermission.AllowCreate = false;
                            rolepermission.AllowDelete = false;
                            rolepermission.AllowWrite = false;
                            if (ob.Id == typeof(DbUser).FullName)
                            {
                                rolepermission.AllowWrite = true;
                            }
                            break;
                        case ProtectedObjectGroup.Setting:
                            rolepermission.AllowCreate = false;
                            rolepermission.AllowDelete = false;
                            if (ob.Id == typeof(DbUser).FullName)
                            {
                                rolepermission.AllowWrite = true;
                            }
                            rolepermission.AllowWrite = false;
                            break;
                        case ProtectedObjectGroup.Transaction:
                        case ProtectedObjectGroup.TransactionItem:
                        case ProtectedObjectGroup.Report:
                            rolepermission.AllowCreate = rolepermission.AllowCreate;
                            rolepermission.AllowDelete = rolepermission.AllowDelete;
                            rolepermission.AllowNavigate = rolepermission.AllowNavigate;
                            rolepermission.AllowRead = rolepermission.AllowRead;
                            rolepermission.AllowWrite = rolepermission.AllowWrite;
                            break;
                    }
                    context.Set<DbRolePermission>().Add(rolepermission);
                }
                context.SaveChanges();
                // n is the number of waiter accounts. With 1, the loop makes a single user for i =
                // 0, named Официант 0, with UserName waiter00 and IPAddress 0000.
                var n = 1;

                for (int i = 0; i < n; i++)
                {
                    user = new DbUser(Guid.NewGuid())
                               {
                                   Name = "Официант " + i,
                                   UserName = string.Format("waiter{0:00}",i),
                                   OrganizationId = org.Id,
                                   RoleId = role.Id,
                                   SecurityClassification = 0,
                                   IPAddress = string.Format("{0:0000}", i)
                               };
                    // The password is built from i with the same four-digit format as IPAddress.
                    PrimaryData.InsertUser(context, user, string.Format("{0:0000}", i));
                }

                context.SaveChanges();

                // Signs in to the built-in admin account with fixed credentials. If that succeeds,
                // it changes the admin's password through a UserManager created with the same test
                // argument; if the sign-in fails, the password is left as it was.
                var newUser = StateManager.Authentication("admin", "P@ssw0rd", "test");
                if (newUser != null)
                {
                    var userManager = new UserManager("test");
                    userManager.ChangeMyPassword("0000");
                }
            }
        }
        
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // additional fluent confgiuration

            modelBuilder.Conventions.Remove<OneToManyCascadeDeleteConvention>();
            // With both cascade conventions removed, including the one-to-many one just above,
            // deleting a parent row no longer deletes its dependents. They must be removed first,
            // or the delete fails on the foreign key.
            modelBuilder.Conventions.Remove<ManyToManyCascadeDeleteConvention>();
            modelBuilder.Conventions.Remove<DecimalPropertyConvention>();
            // Replaces the default decimal mapping, so every decimal property maps to
            // decimal(18,4) and keeps four digits after the point.
            modelBuilder.Conventions.Add(new DecimalPropertyConvention(18, 4));
        }
    }
}
