#pragma warning disable 1591

namespace Jalnovik.IxlaLix.Inputs
{
    #line default
    using System = global::System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    #nullable restore
    #line 1 "MudTextFieldMarkdown.razor"
    using global::IxlaLix.Markdown;

    #line default
    #line hidden
    #nullable disable
    public partial class MudTextFieldMarkdown : MudBlazor.MudTextField<string>
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<global::MudBlazor.MudField>(0);
            __builder.AddComponentParameter(1, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 18 "MudTextFieldMarkdown.razor"
                                           string

#line default
#line hidden
#nullable disable
            >(
#nullable restore
#line 18 "MudTextFieldMarkdown.razor"
                                         base.Label

#line default
#line hidden
#nullable disable
            ));
            __builder.AddComponentParameter(2, "HelperText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 18 "MudTextFieldMarkdown.razor"
                                                                  string

#line default
#line hidden
#nullable disable
            >(
#nullable restore
#line 18 "MudTextFieldMarkdown.razor"
                                                                base.HelperText

#line default
#line hidden
#nullable disable
            ));
            __builder.AddComponentParameter(3, "Underline", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 18 "MudTextFieldMarkdown.razor"
                                                                                bool

#line default
#line hidden
#nullable disable
            >(
#nullable restore
#line 18 "MudTextFieldMarkdown.razor"
                                                                              false

#line default
#line hidden
#nullable disable
            ));
            __builder.AddComponentParameter(4, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 18 "MudTextFieldMarkdown.razor"
                                                                                                               MudBlazor.Variant

#line default
#line hidden
#nullable disable
            >(
#nullable restore
#line 18 "MudTextFieldMarkdown.razor"
                                                                                                             base.Variant

#line default
#line hidden
#nullable disable
            ));
            __builder.AddMultipleAttributes(5, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.Object>>>(
#nullable restore
#line 18 "MudTextFieldMarkdown.razor"
                                                                                                                                                         (System.Collections.Generic.Dictionary<System.String, System.Object>)base.UserAttributes

#line default
#line hidden
#nullable disable
            ));
            __builder.AddAttribute(6, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::IxlaLix.Markdown.CKEditor>(7);
                __builder2.AddComponentParameter(8, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 21 "MudTextFieldMarkdown.razor"
                                          string

#line default
#line hidden
#nullable disable
                >(
#nullable restore
#line 21 "MudTextFieldMarkdown.razor"
                                        this.Value

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddComponentParameter(9, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<
#nullable restore
#line 21 "MudTextFieldMarkdown.razor"
                                                                           string

#line default
#line hidden
#nullable disable
                >>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<
#nullable restore
#line 21 "MudTextFieldMarkdown.razor"
                                                                                     string

#line default
#line hidden
#nullable disable
                >(this, new global::System.Func<string, Task>(OnValueChanged))));
                __builder2.AddComponentReferenceCapture(10, (__value) => {
#nullable restore
#line 22 "MudTextFieldMarkdown.razor"
                                  editorReference = (CKEditor)__value;

#line default
#line hidden
#nullable disable
                }
                );
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
