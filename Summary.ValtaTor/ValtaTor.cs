/*
 * Holds the module's compile-time string constants: Persian titles and descriptions for workflow
 * tasks, feature ids formed by appending a task suffix to the module id, the category name the
 * tasks are grouped under, and outcome names. Every value is a const, so code that uses one gets
 * the literal copied in at compile time, and another assembly that reads a public one keeps the
 * old text until it is rebuilt.
 */
namespace Summary.ValtaTor
{
    /// <summary>
    /// Shared constants for the module.
    /// </summary>
    public static class ValtaTor
    {
        /// <summary>
        /// Persian display names and descriptions for the workflow tasks.
        /// </summary>
        public class Localize
        {
            /// <summary>
            /// Each task has a Subject constant for its title and a Description constant for a
            /// longer sentence, and the two are paired by the same suffix, such as UpdateProduct.
            /// </summary>
            public const string SubjectOfUpdateProduct = "بروزرسانی اطلاعات محصول";
            public const string DescriptionOfUpdateProduct = "فعالیتی جهت بروزرسانی اطلاعات محصول در سی آر ام پارس ویتایگر";

            public const string SubjectOfCreateInvoice = "ایجاد فاکتور";
            public const string DescriptionOfCreateInvoice = "فعالیتی است جهت ایجاد فاکتور در CRM پارس ویتایگر.";

            public const string SubjectOfUpdateInvoice = "بروزرسانی فاکتور";
            public const string DescriptionOfUpdateInvoice = "فعالیتی جهت بروزرسانی اطلاعات فاکتور در سی آر ام پار ویتایگر";

            public const string SubjectOfCreateQuote = "ایجاد پیش فاکتور";
            public const string DescriptionOfCreateQuote = "فعالیتی جهت ایجاد پیش فاکتور در سی آر ام پارس ویتایگر.";

            public const string SubjectOfCreatePotentials = "ایجاد فرصت فروش";
            public const string DescriptionOfCreatePotentials = "فعالیتی جهت ایجاد فرصت فروش در سی آر ام پارس ویتایگر";

            public const string SubjectOfUpdatePotentials = "بروزرسانی فرصت فروش";
            public const string DescriptionOfUpdatePotentials = "فعالیتی جهت بروزرسانی فرصت فروش در سی آر ام ویتایگر";

            public const string SubjectOfCreateForm = "ایجاد فرم";
            public const string DescriptionOfCreateForm = "فعالیتی جهت ایجاد فرم در سی آر ام پارس ویتایگر";

            public const string SubjectOfCreatePerson = "ایجاد پروفایل هویت حقیقی";
            public const string DescriptionOfCreatePerson = "فعالیتی است جهت ایجاد پروفایل هویت حقیقی در CRM پارس ویتایگر.";

            public const string SubjectOfCheckPersonIsExist = "آیا پروفایل هویت حقیقی از قبل ایجاد شده است؟";
            public const string DescriptionOfCheckPersonIsExist = "از طریق این تسک بررسی میشود که آیا پروفایل هویت حقیقی از قبل در CRM تعریف شده است یا خیر.";

            public const string SubjectOfCreateCashflow = "ایجاد سند گردش مالی";
            public const string DescriptionOfCreateCashflow = "فعالیتی جهت ایجاد سند گردش مالی در سی آر ام پارس ویتایگر.";
        }
        /// <summary>
        /// Feature ids. The workflow features are registered under these strings, so changing one
        /// changes the feature id.
        /// </summary>
        internal static class Features
        {
            /// <summary>
            /// Inside Features, the name ValtaTor resolves to this constant rather than to the
            /// enclosing class, so each id below is the module id plus a suffix. For example,
            /// CreateProduct becomes "Summary.ValtaTor.CreateProductTask".
            /// </summary>
            internal const string ValtaTor = "Summary.ValtaTor";
            /// <summary>
            /// This is the only id here that does not start with the module id. Inside Features,
            /// the name Workflows means this string, not the outcome class further down.
            /// </summary>
            internal const string Workflows = "OrchardCore.Workflows";

            internal const string CreateProduct = ValtaTor + ".CreateProductTask";
            internal const string CheckProductIsExist = ValtaTor + ".CheckProductIsExistTask";
            internal const string CheckOrganizationIsExist = ValtaTor + ".CheckOrganizationIsExistTask";
            internal const string CheckPersonIsExist = ValtaTor + ".CheckPersonIsExistTask";
            internal const string UpdateCrmObjectExtendedProperty = ValtaTor + ".UpdateCrmObjectExtendedPropertyTask";
            internal const string ExtractPersonCrmId = ValtaTor + ".ExtractPersonCrmIdTask";
            internal const string ExtractOrganizationCrmId = ValtaTor + ".ExtractOrganizationCrmIdTask";
            internal const string CreatePerson = ValtaTor + ".CreatePersonTask";
            internal const string CreateOrganization = ValtaTor + ".CreateOrganizationTask";
            internal const string UpdatePerson = ValtaTor + ".UpdatePersonTask";
            internal const string UpdateOrganization = ValtaTor + ".UpdateOrganizationTask";
            internal const string ExtractProductId = ValtaTor + ".ExtractProductIdTask";
            internal const string CheckCrmObjectIsExist = ValtaTor + ".CheckCrmObjectIsExistTask";
            internal const string ExtractCrmObjectCrmId = ValtaTor + ".ExtractCrmObjectCrmIdTask";

            /// <summary>
            /// Joining two constants is itself a constant expression, so these ids can be used
            /// wherever a compile-time string is required, such as in attribute arguments.
            /// </summary>
            internal const string UpdateQuote = ValtaTor + ".UpdateQuoteTask";
            internal const string ExtractQuoteDetails = ValtaTor + ".ExtractQuoteDetailsTask";
            /// <summary>
            /// The casing of "Updateproduct" is part of the id, so it must stay as written.
            /// </summary>
            internal const string UpdateProduct = ValtaTor + ".UpdateproductTask";
            /// <summary>
            /// Each id must stay distinct, because two constants with the same text would name the
            /// same feature.
            /// </summary>
            internal const string CreateInvoice = ValtaTor + ".CreateInvoiceTask";
            /// <summary>
            /// The spelling of "Invocie" is part of the id, so it must stay as written.
            /// </summary>
            internal const string UpdateInvoice = ValtaTor + ".UpdateInvocieTask";
            internal const string CreateQuote = ValtaTor + ".CreateQuoteTask";
            internal const string CreatePotentials = ValtaTor + ".CreatePotentialsTask";
            internal const string UpdatePotentials = ValtaTor + ".UpdatePotentialsTask";
            internal const string CreateForm = ValtaTor + ".CreateFormTask";

            /// <summary>
            /// This id uses a dotted naming pattern, unlike the "...Task" suffix used by the other
            /// ids.
            /// </summary>
            internal const string CreateCashflow = ValtaTor + ".Task.Cashflow.Create";
        }

        /// <summary>
        /// Category under which the tasks are grouped.
        /// </summary>
        internal static class Public
        {
            /// <summary>
            /// Holds a single value that, unlike the feature ids, carries no "Summary." prefix.
            /// </summary>
            internal const string Category = "ValtaTor";
        }

        /// <summary>
        /// Outcome names used by the workflow tasks.
        /// </summary>
        internal static class Workflows
        {
            /// <summary>
            /// Each value matches its identifier exactly and is the outcome name itself, so
            /// changing a string changes the name seen outside this class, not just the constant.
            /// </summary>
            internal const string Yes = "Yes";
            internal const string No = "No";
            internal const string Done = "Done";
            internal const string Failed = "Failed";
        }
    }
}
