/*
 * Renders a fixed admin editor fragment for the create-person workflow task: a heading and three
 * select lists named FirstNameSelect, LastNameSelect and PhoneMobileSelect. Each select offers the
 * same two GUID-valued options in one group. ExecuteAsync writes all the markup as literals in
 * document order and never reads the CreatePersonInValtaTorTaskViewModel it is typed to. Every
 * render is therefore identical whatever the task has stored. The initial choice in each list
 * comes only from the selected attribute in the markup.
 */
namespace AspNetCore
{
    #line hidden
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using OrchardCore.DisplayManagement;
    using OrchardCore.DisplayManagement.Zones;
    /// <summary>
    /// These attributes record SHA1 checksums of the two .cshtml files this page renders from,
    /// paired with their paths.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"e63d0c3478e5406cfbf14644d5782ab64dad0248", @"/Views/Items/CreatePersonInValtaTorTask.Fields.Edit.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"a0da9d301c9cad0c597a5a15a03d09c98fea5c1b", @"/Views/_ViewImports.cshtml")]
    public class Views_Items_CreatePersonInValtaTorTask_Fields_Edit : global::OrchardCore.DisplayManagement.Razor.RazorPage<Summary.ValtaTor.Workflows.Person.Create.CreatePersonInValtaTorTaskViewModel>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Nothing here is awaited, which is why warning 1998 is switched off around the method. It
        /// completes synchronously, writing straight to the page output.
        /// </summary>
        public override async System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n\r\n");
            WriteLiteral("<div");
            // Passing zero attribute values renders an empty class="". The id and class attributes
            // below render empty the same way.
            BeginWriteAttribute("class", " class=\"", 154, "\"", 162, 0);
            EndWriteAttribute();
            WriteLiteral(">\r\n    <h6");
            // WriteLiteral writes text as is, without HTML encoding. Any markup-significant
            // character added to this heading goes out raw.
            WriteLiteral(">در صورتی که فیلدی وجود ندارید از جستجوی کد فیلد ارائه شده در مستندات ما دریافت یا از توسعه دهندگان درخواست فیلد جدید کنید .</h6>\r\n    <ul");
            WriteLiteral(" class=\"list-unstyled\"");
            WriteLiteral(">\r\n        <li>");
            WriteLiteral("<select");
            // All three selects render the same empty id, so script or labels cannot tell them
            // apart by id. Their name attribute is the only distinguishing key.
            BeginWriteAttribute("id", " id=\"", 459, "\"", 477, 0);
            EndWriteAttribute();
            // The form posts under this name. Any code reading the choice must use the same key,
            // and renaming it loses the value.
            WriteLiteral(" name=\"FirstNameSelect\"");
            BeginWriteAttribute("class", " class=\"", 490, "\"", 553, 0);
            EndWriteAttribute();
            // The posted value is the braced GUID string, not the visible label. If the admin
            // makes no change, the first GUID is sent.
            WriteLiteral(@">
              <optgroup label=""اطلاعات شخص"">
                <option selected value=""{0a35dbfc-bc94-472f-97cd-05dc3abac1ed}"">First Name</option>
                <option value=""{4af70ab3-d601-48f7-9fc9-5404f1092fa8}"">Last Name</option>
              </optgroup>
            </select></li>
    </ul>
    <ul");
            WriteLiteral(" class=\"list-unstyled\"");
            WriteLiteral(">\r\n        <li>");
            WriteLiteral("<select");
            BeginWriteAttribute("id", " id=\"", 1229, "\"", 1247, 0);
            EndWriteAttribute();
            // This list preselects the second GUID, the opposite of FirstNameSelect. Left
            // untouched, the two selects post different values.
            WriteLiteral(" name=\"LastNameSelect\"");
            BeginWriteAttribute("class", " class=\"", 1260, "\"", 1323, 0);
            EndWriteAttribute();
            WriteLiteral(@">
          <optgroup label=""اطلاعات شخص"">
            <option value=""{0a35dbfc-bc94-472f-97cd-05dc3abac1ed}"">First Name</option>
            <option selected value=""{4af70ab3-d601-48f7-9fc9-5404f1092fa8}"">Last Name</option>
          </optgroup>
        </select></li>
    </ul>
    <ul");
            WriteLiteral(" class=\"list-unstyled\"");
            WriteLiteral(">\r\n        <li>");
            WriteLiteral("<select");
            BeginWriteAttribute("id", " id=\"", 1941, "\"", 1959, 0);
            EndWriteAttribute();
            // Both options here show the same label, Phone Mobile, so the admin can tell them
            // apart only by their order. The first GUID is posted by default.
            WriteLiteral(" name=\"PhoneMobileSelect\"");
            BeginWriteAttribute("class", " class=\"", 1974, "\"", 2037, 0);
            EndWriteAttribute();
            WriteLiteral(@">
          <optgroup label=""اطلاعات شخص"">
            <option selected value=""{0a35dbfc-bc94-472f-97cd-05dc3abac1ed}"">Phone Mobile</option>
            <option value=""{4af70ab3-d601-48f7-9fc9-5404f1092fa8}"">Phone Mobile</option>
          </optgroup>
        </select></li>
    </ul>
</div>
");
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
