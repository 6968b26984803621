using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;

namespace Jalnovik.IxlaLix.Inputs
{
    [ExcludeFromCodeCoverage]
    internal static partial class LoggerExtensions
    {
        [LoggerMessage(EventId = 21000, Level = LogLevel.Debug, EventName = "SkipRenderingNoAttribute", SkipEnabledCheck = false,
            Message = "Skip rendering because it's not decorated with a FormGenerator attribute: '{propertyPath}' at index {index}.")]
        public static partial void LogSkipRenderingNoAttribute(this ILogger logger, string propertyPath, int index, Exception exception = null);

        [LoggerMessage(EventId = 21001, Level = LogLevel.Debug, EventName = "SkipRenderingEmptyPath", SkipEnabledCheck = false,
            Message = "Skip rendering '{formGeneratorAttributeName}' because it has an empty path.")]
        public static partial void LogSkipRenderingEmptyPath(this ILogger logger, string formGeneratorAttributeName, Exception exception = null);

        [LoggerMessage(EventId = 21002, Level = LogLevel.Debug, EventName = "SkipRenderingShallowPath", SkipEnabledCheck = false,
            Message = "Skip rendering '{formGeneratorAttributeName}' because it has a shallow path.")]
        public static partial void LogSkipRenderingShallowPath(this ILogger logger, string formGeneratorAttributeName, Exception exception = null);

        [LoggerMessage(EventId = 21003, Level = LogLevel.Debug, EventName = "SkipRenderingModelNull", SkipEnabledCheck = false,
            Message = "Skip rendering '{formGeneratorAttributeName}' because the model is null.")]
        public static partial void LogSkipRenderingModelNull(this ILogger logger, string formGeneratorAttributeName, Exception exception = null);

        [LoggerMessage(EventId = 21100, Level = LogLevel.Debug, EventName = "RenderingViewModel", SkipEnabledCheck = false,
            Message = "Rendering HTML tags for view model: '{viewModelName}'.")]
        public static partial void LogRenderingViewModel(this ILogger logger, string viewModelName, Exception exception = null);

        [LoggerMessage(EventId = 21101, Level = LogLevel.Debug, EventName = "RenderingViewModelChildProperties", SkipEnabledCheck = false,
            Message = "Rendering HTML for view model's child properties: '{viewModelName}' at index {index}")]
        public static partial void LogRenderingViewModelChildProperties(this ILogger logger, string viewModelName, int index, Exception exception = null);

        [LoggerMessage(EventId = 21102, Level = LogLevel.Debug, EventName = "RenderingElement", SkipEnabledCheck = false,
            Message = "Rendering {elementName} element: '{propertyName}' at index {index}.")]
        public static partial void LogRenderingElement(this ILogger logger, string elementName, string propertyName, int index, Exception exception = null);

        [LoggerMessage(EventId = 21103, Level = LogLevel.Debug, EventName = "RenderingComponent", SkipEnabledCheck = false,
            Message = "Rendering {componentName} component: '{propertyPath}' at index {index}.")]
        public static partial void LogRenderingComponent(this ILogger logger, string componentName, string propertyPath, int index, Exception exception = null);

        [LoggerMessage(EventId = 21104, Level = LogLevel.Debug, EventName = "RenderingGroupComponent", SkipEnabledCheck = false,
            Message = "Rendering {componentName} group component around the property: '{propertyPath}' at index {index}.")]
        public static partial void LogRenderingGroupComponent(this ILogger logger, string componentName, string propertyPath, int index, Exception exception = null);

        [LoggerMessage(EventId = 41001, Level = LogLevel.Warning, EventName = "ViewModelVisibleExpMalformed", SkipEnabledCheck = false,
            Message = "Rendering view model {viewModelName} failed because 'VisibleExp' property contains a malformed LINQ expression. The expression should be like: x => x.Property = \"value\" at index {index}.")]
        public static partial void LogViewModelVisibleExpMalformed(this ILogger logger, string viewModelName, int index, Exception exception = null);

        [LoggerMessage(EventId = 41002, Level = LogLevel.Warning, EventName = "ViewModelVisibleExpResolveFalse", SkipEnabledCheck = false,
            Message = "Rendering view model {viewModelName} failed because 'VisibleExp' property contains a LINQ expression that resolves to false at index {index}.")]
        public static partial void LogViewModelVisibleExpResolveFalse(this ILogger logger, string viewModelName, int index, Exception exception = null);

        [LoggerMessage(EventId = 41003, Level = LogLevel.Warning, EventName = "ViewModelFoundMultipleFormValidationAttribute", SkipEnabledCheck = false,
            Message = "The view model '{viewModelName}' has decorated with more than one FormValidationAttribute.")]
        public static partial void LogViewModelFoundMultipleFormValidationAttribute(this ILogger logger, string viewModelName, Exception exception = null);

        [LoggerMessage(EventId = 41004, Level = LogLevel.Warning, EventName = "ViewModelMissingRenderObjectAttribute", SkipEnabledCheck = false,
            Message = "The view model '{viewModelName}' is not decorated with a RenderObjectAttribute. Automatically supplying the missing attribute in order to render the form.")]
        public static partial void LogViewModelMissingRenderObjectAttribute(this ILogger logger, string viewModelName, Exception exception = null);

        [LoggerMessage(EventId = 41101, Level = LogLevel.Warning, EventName = "FailedRenderingGroupComponentValueNull", SkipEnabledCheck = false,
            Message = "Rendering {componentName} group component failed because the property value is null: '{propertyPath}' at index {index}.")]
        public static partial void LogFailedRenderingGroupComponentValueNull(this ILogger logger, string componentName, string propertyPath, int index, Exception exception = null);

        [LoggerMessage(EventId = 41102, Level = LogLevel.Warning, EventName = "FailedRenderingGroupComponentChildrenValueNull", SkipEnabledCheck = false,
            Message = "Rendering group component's children failed because the property value is null: '{propertyPath}' at index {index}.")]
        public static partial void LogFailedRenderingGroupComponentChildrenValueNull(this ILogger logger, string propertyPath, int index, Exception exception = null);

        [LoggerMessage(EventId = 41103, Level = LogLevel.Warning, EventName = "FailedRenderingElementInvalidType", SkipEnabledCheck = false,
            Message = "Rendering {elementName} element failed because the property has an invalid type: '{propertyPath}' with '{propertyName}'.")]
        public static partial void LogFailedRenderingElementInvalidType(this ILogger logger, string elementName, string propertyPath, string propertyName, Exception exception = null);

        [LoggerMessage(EventId = 41104, Level = LogLevel.Warning, EventName = "FailedRenderingComponentInvalidType", SkipEnabledCheck = false,
            Message = "Rendering {componentName} component failed because the property has an invalid type: '{propertyPath}' with '{propertyName}' at index {index}.")]
        public static partial void LogFailedRenderingComponentInvalidType(this ILogger logger, string componentName, string propertyPath, string propertyName, int index, Exception exception = null);

        [LoggerMessage(EventId = 41105, Level = LogLevel.Warning, EventName = "FailedRenderingComponentMissingAttribute", SkipEnabledCheck = false,
            Message = "Rendering {componentName} component failed because unable to find the property that decorated with a {formGeneratorAttributeName}: '{propertyPath}' at index {index}.")]
        public static partial void LogFailedRenderingComponentMissingAttribute(this ILogger logger, string componentName, string formGeneratorAttributeName, string propertyPath, int index, Exception exception = null);

        [LoggerMessage(EventId = 41106, Level = LogLevel.Warning, EventName = "FailedRenderingComponentMissingSearchFunc", SkipEnabledCheck = false,
            Message = "Rendering {componentName} component failed because unable to find the search function: '{propertyPath}' with '{propertyName}' and search function '{searchFuncName}' at index {index}.")]
        public static partial void LogFailedRenderingComponentMissingSearchFunc(this ILogger logger, string componentName, string propertyPath, string propertyName, string searchFuncName, int index, Exception exception = null);
    }
}
