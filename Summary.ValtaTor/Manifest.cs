using OrchardCore.Modules;
using static Summary.ValtaTor.ValtaTor;

// The module and its features: each workflow task is a feature of its own that depends on the
// module and on OrchardCore.Workflows.
[assembly: Module(
    Id = Features.ValtaTor,
    Name = "ValtaTor",
    Description = "Workflow tasks that read and write records in the CRM, and the CRM connection settings.",
    Category = Public.Category,
    Version = "1.0.0"
)]

[assembly: Feature(
    Id = Features.CheckOrganizationIsExist,
    Name = "Check Organization Is Exist",
    Description = "Checks whether an organization is already in the CRM.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.ExtractOrganizationCrmId,
    Name = "Extract Organization CRM Id",
    Description = "Finds the CRM id of an organization.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.CreateOrganization,
    Name = "Create Organization",
    Description = "Creates an organization in the CRM.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.CheckPersonIsExist,
    Name = Localize.SubjectOfCheckPersonIsExist,
    Description = Localize.DescriptionOfCheckPersonIsExist,
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.ExtractPersonCrmId,
    Name = "Extract Person CRM Id",
    Description = "Finds the CRM id of a person.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.CreatePerson,
    Name = Localize.SubjectOfCreatePerson,
    Description = Localize.DescriptionOfCreatePerson,
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.UpdatePerson,
    Name = "Update Person",
    Description = "Updates a person in the CRM.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.CheckCrmObjectIsExist,
    Name = "Check CRM Object Is Exist",
    Description = "Checks whether a record of any module is in the CRM.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.ExtractCrmObjectCrmId,
    Name = "Extract CRM Object Id",
    Description = "Finds the CRM id of a record of any module.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.UpdateCrmObjectExtendedProperty,
    Name = "Update CRM Object Extended Property",
    Description = "Sets one field of a record of any module.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.CheckProductIsExist,
    Name = "Check Product Is Exist",
    Description = "Checks whether a product is already in the CRM.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.CreateProduct,
    Name = "Create Product",
    Description = "Creates a product in the CRM.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.ExtractProductId,
    Name = "Extract Product Id",
    Description = "Finds the CRM id of a product.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.UpdateProduct,
    Name = Localize.SubjectOfUpdateProduct,
    Description = Localize.DescriptionOfUpdateProduct,
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.CreateQuote,
    Name = Localize.SubjectOfCreateQuote,
    Description = Localize.DescriptionOfCreateQuote,
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.UpdateQuote,
    Name = "Update Quote",
    Description = "Updates a quote in the CRM.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.ExtractQuoteDetails,
    Name = "Extract Quote Details",
    Description = "Reads the fields of a quote into the workflow input.",
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.CreateInvoice,
    Name = Localize.SubjectOfCreateInvoice,
    Description = Localize.DescriptionOfCreateInvoice,
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.UpdateInvoice,
    Name = Localize.SubjectOfUpdateInvoice,
    Description = Localize.DescriptionOfUpdateInvoice,
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.CreatePotentials,
    Name = Localize.SubjectOfCreatePotentials,
    Description = Localize.DescriptionOfCreatePotentials,
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.UpdatePotentials,
    Name = Localize.SubjectOfUpdatePotentials,
    Description = Localize.DescriptionOfUpdatePotentials,
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.CreateForm,
    Name = Localize.SubjectOfCreateForm,
    Description = Localize.DescriptionOfCreateForm,
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]

[assembly: Feature(
    Id = Features.CreateCashflow,
    Name = Localize.SubjectOfCreateCashflow,
    Description = Localize.DescriptionOfCreateCashflow,
    Dependencies = new[] { Features.ValtaTor, Features.Workflows },
    Category = Public.Category
)]
