using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;
using VideoOS.Management.Server.ConfigurationApi.Rules.Builders;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.ConfigurationApi.Validators;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules
{
	/// <summary>
	/// A class implementing <see cref="T:VideoOS.Management.Server.ConfigurationApi.BusinessObjects.Rules.IConfigurationApiSupport" /> to provide ConfigurationApi for Rules,
	/// as explained in <see cref="T:VideoOS.Management.Server.ConfigurationApi.BusinessObjects.Rules.IConfigurationApiSupport" /> section.
	/// </summary>
	internal class ConfigurationApiService : ConfigurationApiBase, IConfigurationApiSupport
	{
		private readonly IConfigurationItemBuilder _itemBuilder;
		private readonly IRuleModelBuilder _ruleModelBuilder;
		private readonly IMethodProvider _methodProvider;
		private readonly ICommonValidator _commonValidator;
		private readonly IRuleProxy _ruleProxy;
		private readonly IRuleModelXmlBuilder _modelToXmlBuilder;
		private readonly IXmlRuleModelBuilder _modelFromXmlBuilder;
		private readonly IValidator<RuleModel> _ruleModelValidator;

		public ConfigurationApiService(
			IConfigurationItemBuilder itemBuilder,
			IRuleModelBuilder ruleModelBuilder,
			IMethodProvider methodProvider,
			ICommonValidator commonValidator,
			IRuleProxy ruleProxy,
			IRuleModelXmlBuilder modelToXmlBuilder,
			IXmlRuleModelBuilder modelFromXmlBuilder,
			IValidator<RuleModel> ruleModelValidator)
		{
			_itemBuilder = itemBuilder;
			_ruleModelBuilder = ruleModelBuilder;
			_methodProvider = methodProvider;
			_commonValidator = commonValidator;
			_ruleProxy = ruleProxy;
			_modelToXmlBuilder = modelToXmlBuilder;
			_modelFromXmlBuilder = modelFromXmlBuilder;
			_ruleModelValidator = ruleModelValidator;
		}

		/// <summary>
		/// Get all the items of the given folder from Management Server.
		/// Target item is defined with path, and only items one level below target item should be returned.
		/// If target item is not a folder item it won’t have folders as children and should result in an exception.
		/// Items defined as folders in web api path need to be returned as folders as well.
		/// </summary>
		/// <param name="requestContext"> Middleware Gemini request context containing request specific http and authentication information</param>
		/// <param name="path"> Path containing id of parent item for which to return all child items, and if this itempath is a folder. </param>
		/// <returns> ConfigurationItem array which is an array of data transfer objects presented in “ConfigurationApi data
		/// contract and it is derived from the models in the framework, mapped into dto’s by
		/// translators. You should use data transfer objects at this level. The interface returns these objects and given in
		/// IConfigurationApiSupport as well.</returns>
		public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
		{
			// Validate the context and path before anything else, so a null context or malformed
			// path fails before any rule is queried.
			PrepareRequest(requestContext, path);
			// A non-folder path has no children here; it returns an empty array instead of
			// throwing.
			if (path.IsFolder == false)
				return new ConfigurationItem[0];
			string[] ruleIds = _ruleProxy.QueryRuleIds(requestContext);
			Rule[] rules = _ruleProxy.QueryRulesByIds(requestContext, ruleIds);
			// A null or empty rule list also gives an empty array, never null.
			if (rules == null || rules.Any() == false)
				return new ConfigurationItem[0];
			// Rules whose stored definition cannot be parsed become null and are dropped here, so
			// one broken rule does not fail the whole listing.
			var ruleModels = rules.Select(x => RuleModelFromXml(requestContext, x))
								 .Where(s => s != null);

			// The dictionary keys on the model instance so each item can be paired back with its
			// model when validating. A rule the item builder rejects never enters it and is left
			// out of the result.
			var itemsDict = new Dictionary<RuleModel, ConfigurationItem>();

			foreach (var ruleModel in ruleModels)
			{
				var configurationItem = ItemFromRuleModel(requestContext, ruleModel);
				if (configurationItem != null)
				{
					itemsDict.Add(ruleModel, configurationItem);
				}
			}
			var resultList = new List<ConfigurationItem>();
			foreach (var ruleModel in itemsDict.Keys)
			{
				// Stored rules that fail validation are still listed, with their invalid
				// properties replaced by corrected ones rather than being hidden.
				var errors = _ruleModelValidator.Validate(requestContext, ruleModel);
				if (errors.Any())
				{
					resultList.Add(UpdateItemFromError(itemsDict[ruleModel], errors));
				}
				else
				{
					resultList.Add(itemsDict[ruleModel]);
				}
			}
			return resultList.ToArray();
		}

		/// <summary>
		/// Retrieve the settings for a specific item from Management server.
		/// In case target item is an InputPath this should result in an InputFaultException.
		/// This is also the case for items that don’t exist etc.
		/// </summary>
		/// <param name="requestContext"> Middleware Gemini request context containing request specific http and authentication information</param>
		/// <param name="path"> Path containing id for item, and if this itempath is a folder. </param>
		/// <returns> Data transfer object presenting the item in ConfigurationApi data contract and it is derived from the
		/// models in the framework, mapped into dto’s by translators. You should use data transfer objects at this level.
		/// The interface returns these objects and given in IConfigurationApiSupport as well.</returns>
		public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
		{
			PrepareRequest(requestContext, path);

			// A folder path returns the fixed rule folder item instead of looking up a rule.
			if (path.IsFolder)
			{
				return GroupConfigurationItemFactory.CreateFolderItem(
					"RuleFolder",
					ConfigurationItemPath.CreateSystemPath());
			}

			var rule = _ruleProxy.QueryRuleById(requestContext, path.Id);
			if (rule == null)
			{
				// A missing rule is reported as a path fault; a rule that exists but cannot be
				// parsed or built throws NotSupportedException instead.
				throw new ConfigurationFaultException.PathNotFoundException(path.Text);
			}
			var ruleModel = RuleModelFromXml(requestContext, rule);
			if (ruleModel == null)
			{
				throw new NotSupportedException();
			}
			var configurationItem = ItemFromRuleModel(requestContext, ruleModel);
			if (configurationItem == null)
			{
				throw new NotSupportedException();
			}
			var errors = _ruleModelValidator.Validate(requestContext, ruleModel);
			if (errors.Length != 0)
			{
				// Validation errors do not make the read fail; the item comes back with the
				// corrected properties merged in.
				configurationItem = UpdateItemFromError(configurationItem, errors);
			}
			return configurationItem;
		}

		/// <summary>
		/// Invoke a method of target item, method can have parameters in Properties of input dto item.
		/// If exception occurs, eg. due to invalid input, an InfoText that can be slighly popped to user can be returned
		/// as well as a stacktrace and general ErrorText.
		/// </summary>
		/// <param name="requestContext"> Middleware Gemini request context containing request specific http and authentication information</param>
		/// <param name="item"> data transfer object presenting the item in ConfigurationApi data contract and it is derived from the models in the framework,
		/// mapped into dto’s by translators. You should use data transfer objects at this level. The interface returns these objects and given in IConfigurationApiSupport as well.</param>
		/// <param name="path"> Path for item for which to invoke method.</param>
		/// <param name="parentPath"> Path of item above item in path for which to invoke method.</param>
		/// <param name="method"> Name of method that should be invoked.</param>
		/// <returns> ConfigurationItem that specific method created. E.g. a TimeProfile method "Add" would return a new
		/// ConfigurationItem that represents a newly created ConfigurationItem (Item will have path filled in allready).
		/// </returns>
		public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
		{
			item.NullCheck(nameof(item));
			PrepareRequest(requestContext, path);
			var methodToInvoke = _methodProvider.Provide(item, method);
			return methodToInvoke.Invoke(requestContext, item, path, parentPath);
		}

		/// <summary>
		/// Provided with an item, item is either added or updated. Item is created or updated in Management server
		/// according to validation and other business needs.
		/// </summary>
		/// <param name="requestContext"> Middleware Gemini request context containing request specific http and authentication information</param>
		/// <param name="item"> data transfer object presenting the item in ConfigurationApi data contract and it is derived from the
		/// models in the framework, mapped into dto’s by translators. You should use data transfer objects at this
		/// level. The interface returns these objects and given in IConfigurationApiSupport as well.</param>
		/// <param name="path"> Path of the item that should be updated or created.</param>
		/// <param name="parentPath"> Path of item above item for which to invoke method.</param>
		/// <returns> resulting item from set: Contains validation results and if validated ok containing an item that
		/// represents the item that was updated. E.g. a TimeProfile method "Add" would return a new ConfigurationItem
		/// that represents a newly created ConfigurationItem (Item will have path filled in allready).
		/// Result examples:
		/// Invalid result worth mentioning to user. Item and Path that was set is useable.
		/// new ValidateResult()
		/// {
		/// ValidatedOk = false,
		/// ResultItem = item bject with invalid properties removed,
		/// ErrorResults = new[]{ new ErrorResult() { ErrorText = "Item did not validate ok" }},
		/// }
		/// Catastrophically invalid.
		/// new ValidateResult()
		/// {
		/// ValidatedOk = false,
		/// ErrorResults = new[]{ new ErrorResult() { ErrorText = "Cannot find that type"}},
		/// }
		/// Validated ok, item has been saved with new path.
		/// new ValidateResult()
		/// {
		/// ValidatedOk = true,
		/// ResultItem = new ConfigurationItem { Path = savedpath, Properties = new[]{new Property(){ Key = "Name", Value = "New name"}}}
		/// }
		/// </returns>
		public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
		{
			item.NullCheck(nameof(item));
			PrepareRequest(requestContext, path);
			// Both the rule validation and the path Id check must pass before anything is written;
			// otherwise the result carries the errors and the server is untouched.
			var ruleModel = _ruleModelBuilder.Build(requestContext, item);
			var validationResult = ValidateInternal(requestContext, ruleModel, path);
			if (validationResult.ValidatedOk)
			{
				var ruleXml = _modelToXmlBuilder.GetXml(ruleModel);

				// Whether the rule already exists at the path Id decides between an update and a
				// create, so the same call serves for adding and editing. For a create, the path
				// Id becomes the new rule's Id.
				var existingRule = _ruleProxy.QueryRuleById(requestContext, path.Id);
				var result = existingRule != null
					? _ruleProxy.UpdateRule(requestContext, existingRule.Id, ruleModel.Name,
						ruleModel.Description, ruleXml, ruleModel.Enabled)
					: _ruleProxy.CreateRule(requestContext, path.Id, ruleModel.Name,
						ruleModel.Description, ruleXml, ruleModel.Enabled);

				// The result item is rebuilt from the rule the server returned, not from the
				// request, so it shows what was actually stored.
				var timeProfile = RuleModelFromXml(requestContext, result);
				validationResult.ResultItem = ItemFromRuleModel(requestContext, timeProfile);
			}
			return validationResult;
		}

		/// <summary>
		/// Validate settings for a certain item. Validation that should be done in some client is done here.
		/// Similar to the setitem method but no real value is set in the management server. This should be used for
		/// example  to validate a time profile before allowing the ONE step add of it.
		/// </summary>
		/// <param name="requestContext"> Middleware Gemini request context containing request specific http and authentication information</param>
		/// <param name="item"> data transfer object presenting the item in ConfigurationApi data contract and it is derived from the
		/// models in the framework, mapped into dto’s by translators. You should use data transfer objects at this
		/// level. The interface returns these objects and given in IConfigurationApiSupport as well.</param>
		/// <param name="path"> Path of the item that should be validatad.</param>
		/// <param name="parentPath"> Path of item above item for which to invoke validation.</param>
		/// <returns> resulting item from Validation.
		/// Result examples:
		/// Invalid result worth mentioning to user. Item and Path that was set is useable.
		/// new ValidateResult()
		/// {
		/// ValidatedOk = false,
		/// ResultItem = item bject with invalid properties removed,
		/// ErrorResults = new[]{ new ErrorResult() { ErrorText = "Item did not validate ok" }},
		/// }
		/// Catastrophically invalid.
		/// new ValidateResult()
		/// {
		/// ValidatedOk = false,
		/// ErrorResults = new[]{ new ErrorResult() { ErrorText = "Cannot find that type"}},
		/// }
		/// Validated ok, item has been saved with new path.
		/// new ValidateResult()
		/// {
		/// ValidatedOk = true,
		/// ResultItem = new ConfigurationItem { ...}
		/// }
		/// </returns>
		public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
		{
			item.NullCheck(nameof(item));
			// Unlike SetItem, this checks the parent path as well.
			_commonValidator.ValidatePath(parentPath);
			PrepareRequest(requestContext, path);
			var ruleModel = _ruleModelBuilder.Build(requestContext, item);
			var validationResult = ValidateInternal(requestContext, ruleModel, path);
			return validationResult;
		}

		/// <summary>
		/// The item's Id must match the path's Id. For example, an item with Id A sent to the path
		/// of rule B is rejected with an error on the "Id" property. new Guid throws if path.Id is
		/// not a valid Guid string.
		/// </summary>
		private static ValidationError[] ValidatePathId(RuleModel model, ConfigurationItemPath path)
		{
			if (model.Id != new Guid(path.Id))
				return new[]
				{
					new ValidationError("Id:{0} in item differs from Id:{1} in path", model.Id, path.Id)
					{
						PropertyName = "Id"
					}
				};
			return new ValidationError[0];
		}

		private ValidateResult ValidateInternal(IGeminiRequestContext requestContext, RuleModel model, ConfigurationItemPath path)
		{
			var errors = _ruleModelValidator.Validate(requestContext, model).ToList();
			errors.AddRange(ValidatePathId(model, path));
			// The item is built before the errors are checked so that a failed result can still
			// return it, with corrections applied.
			var item = ItemFromRuleModel(requestContext, model);
			if (errors.Any())
			{
				var errorResults = errors.Select(x => new ErrorResult { ErrorText = x.Message, ErrorProperty = x.PropertyName }).ToArray();
				return new ValidateResult { ResultItem = UpdateItemFromError(item, errors), ValidatedOk = false, ErrorResults = errorResults };
			}
			return CreateOkResult(item);
		}

		/// <summary>
		/// Each error that carries a ValidProperty replaces the property with the same key in
		/// place, keeping the order; if no property has that key, it is appended. Errors without a
		/// ValidProperty leave the properties unchanged. A null item, or an item with no
		/// properties, is returned as it is.
		/// </summary>
		private static ConfigurationItem UpdateItemFromError(ConfigurationItem item, IEnumerable<ValidationError> validationErrors)
		{
			if (item?.Properties == null)
				return item;
			var properties = new List<Property>(item.Properties);
			foreach (var error in validationErrors)
			{
				if (error.ValidProperty != null)
				{
					if (properties.Any(x => x.Key == error.PropertyName))
					{
						var itemToRemove = properties.First(x => x.Key == error.PropertyName);
						int index = properties.IndexOf(itemToRemove);
						properties.RemoveAt(index);
						properties.Insert(index, error.ValidProperty);
					}
					else
					{
						properties.Add(error.ValidProperty);
					}
				}
			}
			item.Properties = properties.ToArray();
			return item;
		}

		private static ValidateResult CreateOkResult(ConfigurationItem item)
		{
			return new ValidateResult { ValidatedOk = true, ResultItem = item };
		}

		private void PrepareRequest(IGeminiRequestContext requestContext, ConfigurationItemPath path)
		{
			requestContext.NullCheck(nameof(requestContext));
			_commonValidator.ValidatePath(path);
		}

		/// <summary>
		/// Returns null instead of throwing, after writing a trace, so callers can skip rules that
		/// cannot be parsed.
		/// </summary>
		private RuleModel RuleModelFromXml(IGeminiRequestContext requestContext, Rule rule)
		{
			try
			{
				return _modelFromXmlBuilder.Build(
					new Guid(rule.Id),
					rule.Name,
					rule.Description,
					rule.Definition,
					rule.Enabled,
					requestContext);
			}
			catch (Exception ex)
			{
				GeminiTrace.Error(TraceType.General, String.Format(CultureInfo.InvariantCulture, "{0} : {1}", ex.StackTrace, ex.Message));
				return null;
			}
		}

		/// <summary>
		/// Returns null for any build failure. An unsupported rule is traced with its own message,
		/// so callers must check for null.
		/// </summary>
		private ConfigurationItem ItemFromRuleModel(IGeminiRequestContext requestContext, RuleModel model)
		{
			try
			{
				return _itemBuilder.Build(requestContext, model);
			}
			catch (NotSupportedException ex)
			{
				GeminiTrace.Error(TraceType.General, String.Format(CultureInfo.InvariantCulture, "Unsupported rule item: " + ex.Message));
				return null;
			}
			catch (Exception ex)
			{
				GeminiTrace.Error(TraceType.General, String.Format(CultureInfo.InvariantCulture, "{0} : {1}", ex.StackTrace, ex.Message));
				return null;
			}
		}
	}
}
