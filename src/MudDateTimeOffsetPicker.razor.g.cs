#pragma warning disable 1591

namespace Jalnovik.IxlaLix.Inputs
{
    #line default
    using System = global::System;
    using global::System;
    using Microsoft.AspNetCore.Components;
    using MudBlazor;

    #line default
    #line hidden
    #nullable disable
    public partial class MudDateTimeOffsetPicker : MudComponentBase
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<global::MudBlazor.MudField>(0);
            __builder.AddComponentParameter(1, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 191 "MudDateTimeOffsetPicker.razor"
                                           string

#line default
#line hidden
#nullable disable
            >(
#nullable restore
#line 191 "MudDateTimeOffsetPicker.razor"
                                         Label

#line default
#line hidden
#nullable disable
            ));
            __builder.AddComponentParameter(2, "Margin", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 191 "MudDateTimeOffsetPicker.razor"
                                                           MudBlazor.Margin

#line default
#line hidden
#nullable disable
            >(
#nullable restore
#line 191 "MudDateTimeOffsetPicker.razor"
                                                         Margin

#line default
#line hidden
#nullable disable
            ));
            __builder.AddComponentParameter(3, "Underline", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 191 "MudDateTimeOffsetPicker.razor"
                                                              bool

#line default
#line hidden
#nullable disable
            >(
#nullable restore
#line 191 "MudDateTimeOffsetPicker.razor"
                                                               false

#line default
#line hidden
#nullable disable
            ));
            __builder.AddComponentParameter(4, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 191 "MudDateTimeOffsetPicker.razor"
                                                                                            MudBlazor.Variant

#line default
#line hidden
#nullable disable
            >(
#nullable restore
#line 191 "MudDateTimeOffsetPicker.razor"
                                                                                               MudBlazor.Variant.Outlined

#line default
#line hidden
#nullable disable
            ));
            __builder.AddAttribute(5, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::MudBlazor.MudStack>(6);
                __builder2.AddComponentParameter(7, "Row", (bool)(
#nullable restore
#line 192 "MudDateTimeOffsetPicker.razor"
                 true

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddComponentParameter(8, "Breakpoint", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 192 "MudDateTimeOffsetPicker.razor"
                                        MudBlazor.Breakpoint

#line default
#line hidden
#nullable disable
                >(
#nullable restore
#line 192 "MudDateTimeOffsetPicker.razor"
                                      MudBlazor.Breakpoint.SmAndDown

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddComponentParameter(9, "StretchItems", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.StretchItems?>(
#nullable restore
#line 192 "MudDateTimeOffsetPicker.razor"
                                                                 MudBlazor.StretchItems.All

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddAttribute(10, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<global::MudBlazor.MudDatePicker>(11);
                    __builder3.AddComponentParameter(12, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 194 "MudDateTimeOffsetPicker.razor"
                                           MudBlazor.Variant

#line default
#line hidden
#nullable disable
                    >(
#nullable restore
#line 194 "MudDateTimeOffsetPicker.razor"
                                         Variant

#line default
#line hidden
#nullable disable
                    ));
                    __builder3.AddComponentParameter(13, "Label", "Date");
                    __builder3.AddComponentParameter(14, "PickerClosed", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, 
#nullable restore
#line 196 "MudDateTimeOffsetPicker.razor"
                                                                     OnDatePickerClosed

#line default
#line hidden
#nullable disable
                    )));
                    __builder3.AddComponentParameter(15, "Date", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 196 "MudDateTimeOffsetPicker.razor"
                                                              DateTime?

#line default
#line hidden
#nullable disable
                    >(
#nullable restore
#line 196 "MudDateTimeOffsetPicker.razor"
                                                                 DateTimeBridge

#line default
#line hidden
#nullable disable
                    ));
                    __builder3.AddComponentParameter(16, "DateChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<
#nullable restore
#line 196 "MudDateTimeOffsetPicker.razor"
                                                                                                    DateTime?

#line default
#line hidden
#nullable disable
                    >>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<
#nullable restore
#line 196 "MudDateTimeOffsetPicker.razor"
                                                                                              DateTime?

#line default
#line hidden
#nullable disable
                    >(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, async __value => { DateTimeBridge = __value; await OnParametersSetAsync(); }, DateTimeBridge))));
                    __builder3.AddComponentReferenceCapture(17, (__value) => {
#nullable restore
#line 197 "MudDateTimeOffsetPicker.razor"
                                      datePickerRef = (MudDatePicker)__value;

#line default
#line hidden
#nullable disable
                    }
                    );
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(18, "\n        ");
                    __builder3.OpenComponent<global::MudBlazor.MudTimePicker>(19);
                    __builder3.AddComponentParameter(20, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 200 "MudDateTimeOffsetPicker.razor"
                                           MudBlazor.Variant

#line default
#line hidden
#nullable disable
                    >(
#nullable restore
#line 200 "MudDateTimeOffsetPicker.razor"
                                         Variant

#line default
#line hidden
#nullable disable
                    ));
                    __builder3.AddComponentParameter(21, "Label", "Time");
                    __builder3.AddComponentParameter(22, "PickerClosed", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, 
#nullable restore
#line 202 "MudDateTimeOffsetPicker.razor"
                                                                     OnTimePickerClosed

#line default
#line hidden
#nullable disable
                    )));
                    __builder3.AddComponentParameter(23, "Time", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 202 "MudDateTimeOffsetPicker.razor"
                                              TimeSpan?

#line default
#line hidden
#nullable disable
                    >(
#nullable restore
#line 202 "MudDateTimeOffsetPicker.razor"
                                                 TimeSpanBridge

#line default
#line hidden
#nullable disable
                    ));
                    __builder3.AddComponentParameter(24, "TimeChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<
#nullable restore
#line 202 "MudDateTimeOffsetPicker.razor"
                                                                                           TimeSpan?

#line default
#line hidden
#nullable disable
                    >>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<
#nullable restore
#line 202 "MudDateTimeOffsetPicker.razor"
                                                                                                     TimeSpan?

#line default
#line hidden
#nullable disable
                    >(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, async __value => { TimeSpanBridge = __value; await OnParametersSetAsync(); }, TimeSpanBridge))));
                    __builder3.AddComponentReferenceCapture(25, (__value) => {
#nullable restore
#line 203 "MudDateTimeOffsetPicker.razor"
                                      timePickerRef = (MudTimePicker)__value;

#line default
#line hidden
#nullable disable
                    }
                    );
                    __builder3.CloseComponent();
#nullable restore
#line 205 "MudDateTimeOffsetPicker.razor"
                     if (ShouldRenderTimeZoneSelector)
                    {
                        __builder3.OpenComponent<global::MudBlazor.MudSelect<int>>(26);
                        __builder3.AddComponentParameter(27, "Label", "Time Zone Offset");
                        __builder3.AddComponentParameter(28, "Margin", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 207 "MudDateTimeOffsetPicker.razor"
                                            MudBlazor.Margin

#line default
#line hidden
#nullable disable
                        >(
#nullable restore
#line 207 "MudDateTimeOffsetPicker.razor"
                                          Margin

#line default
#line hidden
#nullable disable
                        ));
                        __builder3.AddComponentParameter(29, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<
#nullable restore
#line 207 "MudDateTimeOffsetPicker.razor"
                                                         int

#line default
#line hidden
#nullable disable
                        >(
#nullable restore
#line 207 "MudDateTimeOffsetPicker.razor"
                                                       offsetMinutes

#line default
#line hidden
#nullable disable
                        ));
                        __builder3.AddComponentParameter(30, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<
#nullable restore
#line 207 "MudDateTimeOffsetPicker.razor"
                                                                                                int

#line default
#line hidden
#nullable disable
                        >>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<
#nullable restore
#line 207 "MudDateTimeOffsetPicker.razor"
                                                                                                          int

#line default
#line hidden
#nullable disable
                        >(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, async __value => { offsetMinutes = __value; await OnParametersSetAsync(); }, offsetMinutes))));
                        __builder3.AddAttribute(31, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
#nullable restore
#line 209 "MudDateTimeOffsetPicker.razor"
                             foreach (var option in timeZoneOptions)
                            {

#line default
#line hidden
#nullable disable

                                global::__Blazor.Jalnovik.IxlaLix.Inputs.MudDateTimeOffsetPicker.TypeInference.CreateMudSelectItem_0(__builder4, 32, 33, 
#nullable restore
#line 211 "MudDateTimeOffsetPicker.razor"
                                                    option.Minutes

#line default
#line hidden
#nullable disable
                                , 34, (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.AddContent(35, 
#nullable restore
#line 211 "MudDateTimeOffsetPicker.razor"
                                                                                  option.Label

#line default
#line hidden
#nullable disable
                                    );
                                }
                                ));
#nullable restore
#line 211 "MudDateTimeOffsetPicker.razor"
                            }

#line default
#line hidden
#nullable disable
                        }
                        ));
                        __builder3.AddComponentReferenceCapture(36, (__value) => {
#nullable restore
#line 212 "MudDateTimeOffsetPicker.razor"
                                   timeZoneSelectRef = (MudSelect<int>)__value;

#line default
#line hidden
#nullable disable
                        }
                        );
                        __builder3.CloseComponent();
#nullable restore
#line 214 "MudDateTimeOffsetPicker.razor"
                    }

#line default
#line hidden
#nullable disable
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
        #pragma warning restore 1998
    }
}
namespace __Blazor.Jalnovik.IxlaLix.Inputs.MudDateTimeOffsetPicker
{
    #line hidden
    internal static class TypeInference
    {
        public static void CreateMudSelectItem_0<T>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, T __arg0, int __seq1, global::Microsoft.AspNetCore.Components.RenderFragment __arg1)
        {
        __builder.OpenComponent<global::MudBlazor.MudSelectItem<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Value", __arg0);
        __builder.AddAttribute(__seq1, "ChildContent", __arg1);
        __builder.CloseComponent();
        }
    }
}
#pragma warning restore 1591
