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
        }




        /// <summary>
        /// Event handler for editor input changes
        /// </summary>
        private async Task OnValueChanged(string updatedContent)
        {
            Value = updatedContent;
            await this.ValueChanged.InvokeAsync(Value);
        }
    }

}
