/*
 * Hosts a CKEditor inside a MudTextField<string>: the field's own input is set to hidden, and each
 * edit in the editor is written back to the field's value.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using IxlaLix.Markdown;
using System.Threading.Tasks;

namespace Jalnovik.IxlaLix.Inputs
{
    public partial class MudTextFieldMarkdown : MudBlazor.MudTextField<string>
    {

        private CKEditor editorReference = default!;

        protected override void OnInitialized()
        {
            this.InputType = InputType.Hidden;

            base.OnInitialized();



        }



        protected override void OnParametersSet()
        {
            base.OnParametersSet();
        }




        /// <summary>
        /// Event handler for editor input changes
        /// </summary>
        private async Task OnValueChanged(string updatedContent)
        {
            // The editor's text goes through the base field's SetValueAsync, so the field's own
            // value handling runs instead of a bare assignment to Value.
            await SetValueAsync(updatedContent);
        }
    }

}
