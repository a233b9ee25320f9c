// Stand-in loader: reads the backend stand-in's data file (see data.xml beside this file for the
// shape) into the in-memory world.
namespace Backend
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Selmevik.Web.Plugin.ServiceReferences.AccountAPI;
    using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
    using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;

    public static class DataFile
    {
        public static World Read(string path)
        {
            var root = XElement.Load(path);
            var world = new World();
            foreach (var setting in root.Elements("settings").Elements("setting"))
            {
                world.Settings[(string)setting.Attribute("name")] = (string)setting.Attribute("value");
            }

            foreach (var element in root.Elements("items").Elements("item"))
            {
                ReadItem(world, element);
            }

            foreach (var element in root.Elements("serviceTypes").Elements("serviceType"))
            {
                var type = new ServiceType { Name = (string)element.Attribute("name"), HostResource = (string)element.Attribute("hostResource") };
                type.Properties.AddRange(element.Elements("property").Select(p => new KeyValuePair<string, string>((string)p.Attribute("name"), (string)p.Attribute("value"))));
                type.Children.AddRange(element.Elements("child").Select(c => (string)c.Attribute("name")));
                world.ServiceTypes[type.Name] = type;
            }

            foreach (var element in root.Elements("accounts").Elements("account"))
            {
                ReadAccount(world, element, null);
            }

            foreach (var element in root.Elements("users").Elements("user"))
            {
                ReadUser(world, element);
            }

            foreach (var element in root.Elements("invoices").Elements("invoice"))
            {
                world.Invoices[(Guid)element.Attribute("id")] = ParseEnum((string)element.Attribute("status"), InvoiceStatus.Unpaid);
            }

            foreach (var element in root.Elements("subscriptions").Elements("subscription"))
            {
                ReadSubscription(world, element);
            }

            return world;
        }

        private static void ReadItem(World world, XElement element)
        {
            var item = new Item
            {
                Id = (Guid)element.Attribute("id"),
                ArticleNumber = (string)element.Attribute("articleNumber"),
                Category = (string)element.Attribute("category"),
                Recurring = (bool?)element.Attribute("recurring") ?? false,
                Properties = element.Elements("property").Select(p => new ItemProperty { Name = (string)p.Attribute("name"), Value = (string)p.Attribute("value") }).ToArray()
            };
            world.Items.Add(item);
            var package = element.Element("package");
            if (package != null)
            {
                world.PackageTemplates[item.Id] = ReadPackage(package);
            }
        }

        private static PackageRecord ReadPackage(XElement element)
        {
            var package = new PackageRecord { Id = (string)element.Attribute("id"), Name = (string)element.Attribute("name") };
            foreach (var limit in element.Elements("limit"))
            {
                var max = (string)limit.Attribute("max");
                package.Limits[(string)limit.Attribute("service")] = max == "unlimited" ? short.MaxValue : int.Parse(max);
            }

            return package;
        }

        private static void ReadAccount(World world, XElement element, AccountRecord parent)
        {
            var account = new AccountRecord
            {
                Id = (Guid?)element.Attribute("id") ?? Guid.NewGuid(),
                Name = (string)element.Attribute("name"),
                State = (string)element.Attribute("state") ?? "OK",
                Parent = parent,
                RootDomain = (string)element.Attribute("rootDomain"),
                ProvisioningDescription = (string)element.Attribute("provisioningDescription")
            };
            world.Accounts.Add(account);
            foreach (var attribute in element.Elements("attribute"))
            {
                account.Attributes[(string)attribute.Attribute("name")] = (string)attribute.Attribute("value");
            }

            foreach (var address in element.Elements("address"))
            {
                switch ((string)address.Attribute("type") ?? "main")
                {
                    case "billing":
                        account.BillingAddress = ReadAddress(address);
                        break;
                    case "shipping":
                        account.ShippingAddress = ReadAddress(address);
                        break;
                    default:
                        account.MainAddress = ReadAddress(address);
                        break;
                }
            }

            account.Packages.AddRange(element.Elements("package").Select(ReadPackage));
            foreach (var service in element.Elements("service"))
            {
                ReadService(account, null, service);
            }

            foreach (var request in element.Elements("provisioningRequest"))
            {
                account.Requests.Add(new ProvisioningRequest
                {
                    Id = (Guid?)request.Attribute("id") ?? Guid.NewGuid(),
                    AccountId = account.Name,
                    Status = (string)request.Attribute("status") ?? "Completed",
                    DateTimeCreated = (DateTime?)request.Attribute("created") ?? DateTime.Now,
                    SerializedRequest = request.Elements().FirstOrDefault()?.ToString(SaveOptions.DisableFormatting)
                });
            }

            foreach (var child in element.Elements("account"))
            {
                ReadAccount(world, child, account);
            }
        }

        private static AccountAddress ReadAddress(XElement element)
        {
            Func<string, string> value = name => (string)element.Attribute(name);
            return new AccountAddress
            {
                Id = (Guid?)element.Attribute("id") ?? Guid.NewGuid(),
                FirstName = value("firstName"),
                LastName = value("lastName"),
                CompanyName = value("companyName"),
                CompanyNumber = value("companyNumber"),
                Address = value("address"),
                Address2 = value("address2"),
                Zip = value("zip"),
                City = value("city"),
                State = value("state"),
                Country = new Country { Name = value("country") },
                Email = value("email"),
                Phone = value("phone"),
                Mobile = value("mobile"),
                Fax = value("fax")
            };
        }

        private static void ReadService(AccountRecord account, ServiceNode parent, XElement element)
        {
            var node = new ServiceNode
            {
                LogicalId = (string)element.Attribute("id") ?? Guid.NewGuid().ToString(),
                PhysicalId = (string)element.Attribute("physicalId"),
                Name = (string)element.Attribute("name"),
                PackageId = (string)element.Attribute("package") ?? parent?.PackageId,
                FriendlyName = (string)element.Attribute("friendlyName"),
                Description = (string)element.Attribute("description"),
                Disabled = (bool?)element.Attribute("disabled") ?? false,
                Status = ParseEnum((string)element.Attribute("status"), StatusType.Active),
                HostResource = (string)element.Attribute("hostResource"),
                Direct = (bool?)element.Attribute("direct") ?? false,
                Account = account,
                Parent = parent
            };
            node.Properties.AddRange(element.Elements("property").Select(p => new ProvisioningServiceProperty
            {
                ID = Guid.NewGuid().ToString(),
                Name = (string)p.Attribute("name"),
                propStringValue = (string)p.Attribute("value"),
                IsKey = (bool?)p.Attribute("isKey") ?? false,
                PropertyType = "String",
                LastChangeTime = DateTime.Now
            }));
            (parent != null ? parent.Children : account.Services).Add(node);
            foreach (var child in element.Elements("service"))
            {
                ReadService(account, node, child);
            }
        }

        private static void ReadUser(World world, XElement element)
        {
            var user = new UserRecord
            {
                Name = (string)element.Attribute("name"),
                Password = (string)element.Attribute("password"),
                Account = FindAccount(world, (string)element.Attribute("account")),
                AllowedAccessControlPanel = (bool?)element.Attribute("allowedAccessControlPanel") ?? false
            };
            user.Groups.AddRange(SplitList((string)element.Attribute("groups")));
            foreach (var property in element.Elements("property"))
            {
                user.Properties[(string)property.Attribute("name")] = (string)property.Attribute("value");
            }

            foreach (var grantElement in element.Elements("grant"))
            {
                var account = (string)grantElement.Attribute("account");
                var grant = new Grant { Account = account != null ? FindAccount(world, account) : null, Scope = (string)grantElement.Attribute("scope") };
                grant.Operations.AddRange(SplitList((string)grantElement.Attribute("operations")));
                user.Grants.Add(grant);
            }

            world.Users.Add(user);
        }

        private static void ReadSubscription(World world, XElement element)
        {
            var customer = FindAccount(world, (string)element.Attribute("customer"));
            var articleNumber = (string)element.Attribute("item");
            var item = world.Items.FirstOrDefault(i => i.ArticleNumber == articleNumber);
            if (item == null)
            {
                throw new InvalidDataException("The data file names an unknown item: " + articleNumber);
            }

            var main = customer.MainAddress;
            var reseller = customer.Parent != null ? customer.Parent.Id : Guid.Empty;
            var subscription = new Subscription
            {
                Id = (Guid?)element.Attribute("id") ?? Guid.NewGuid(),
                FriendlyId = (string)element.Attribute("friendlyId"),
                CustomerId = customer.Id,
                AccountId = reseller,
                CreatedByAccountId = reseller,
                ItemId = item.Id,
                ItemName = item.ArticleNumber,
                Type = item.Category,
                Recurring = item.Recurring,
                State = (string)element.Attribute("state") ?? "OK",
                ProvisioningStatus = (string)element.Attribute("provisioningStatus") ?? "PROVISIONED",
                InvoiceId = (Guid?)element.Attribute("invoice") ?? Guid.Empty,
                Quantity = (decimal?)element.Attribute("quantity") ?? 1m,
                Currency = (string)element.Attribute("currency") ?? "EUR",
                Description = (string)element.Attribute("description"),
                StartDate = (DateTime?)element.Attribute("startDate") ?? DateTime.Today,
                NextRenewalDate = (DateTime?)element.Attribute("nextRenewalDate"),
                ExpirationDate = (DateTime?)element.Attribute("expirationDate"),
                CompanyName = main?.CompanyName,
                FirstName = main?.FirstName,
                LastName = main?.LastName,
                LegalNumber = main?.CompanyNumber,
                CustomAttributes = element.Elements("attribute").ToDictionary(a => (string)a.Attribute("name"), a => (string)a.Attribute("value"))
            };
            if (subscription.InvoiceId != Guid.Empty && !world.Invoices.ContainsKey(subscription.InvoiceId))
            {
                world.Invoices[subscription.InvoiceId] = InvoiceStatus.Unpaid;
            }

            world.Subscriptions.Add(subscription);
        }

        private static AccountRecord FindAccount(World world, string name)
        {
            var account = world.FindAccount(name);
            if (account == null)
            {
                throw new InvalidDataException("The data file names an unknown account: " + name);
            }

            return account;
        }

        private static IEnumerable<string> SplitList(string list)
        {
            return (list ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0);
        }

        private static T ParseEnum<T>(string value, T fallback) where T : struct
        {
            return value == null ? fallback : (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
