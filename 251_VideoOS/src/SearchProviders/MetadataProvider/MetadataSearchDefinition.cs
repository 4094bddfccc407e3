/*
 * Runs a metadata search over the cameras in a search scope. For each camera it finds the related
 * metadata devices and checks that the search category and every filled-in criteria attribute are
 * indexed in the device's property group. It then describes the index server, device and queries
 * in toolkit XML and streams the hits back as SearchResultData events. GetAttributeDisplayValue
 * and BuildMetadataQueries branch on the same property types and input modes, one to produce
 * display text and one to produce match queries. Most failures are raised as error events instead
 * of exceptions, and a device that cannot be searched is skipped while the others continue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using VideoOS.MetadataIndexingFramework.Common;
using VideoOS.MetadataIndexingFramework.Common.IndexServer.DRARIVELItem;
using VideoOS.MetadataIndexingFramework.Common.MetadataDevice;
using VideoOS.MetadataIndexingFramework.Common.MetadataProperties;
using VideoOS.MetadataIndexingFramework.Common.MetadataPropertyGroup.DRARIVELItem;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.AttributeValues;
using VideoOS.Platform.Search.Controls.Criteria;
using VideoOS.SearchProviders.MetadataProvider.Matches;
using VideoOS.SearchProviders.MetadataProvider.Properties;
using VideoOS.Toolkit;

namespace VideoOS.SearchProviders.MetadataProvider
{
	[ExcludeFromCodeCoverage]
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	public class MetadataSearchDefinition : SearchDefinition
	{
		/// <summary>
		/// Used both as the exact value required of the "Class" property and as the criteria name
		/// in error messages.
		/// </summary>
		private readonly string _searchCategoryName;
		/// <summary>
		/// Looked up among a device's group properties to decide whether that device indexes this
		/// category at all.
		/// </summary>
		private readonly Guid _searchCategoryId;
		/// <summary>
		/// Created once and reused to build a toolkit instance for every device searched.
		/// </summary>
		private readonly ToolkitFactory _toolkitFactory;

		public MetadataSearchDefinition(string searchCategoryName, Guid searchCategoryId)
		{
			_searchCategoryName = searchCategoryName;
			_searchCategoryId = searchCategoryId;
			_toolkitFactory = new ToolkitFactory();
		}

		/// <summary>
		/// Returns the text shown for a criteria value. Attributes that are not
		/// MetadataSearchAttribute, and cases no branch handles, fall through to the base
		/// implementation.
		/// </summary>
		public override string GetAttributeDisplayValue(SearchAttribute searchAttribute, SearchAttributeValue searchAttributeValue)
		{
			if (searchAttributeValue == null)
			{
				return string.Empty;
			}

			var metadataSearchAttribute = searchAttribute as MetadataSearchAttribute;

			if (metadataSearchAttribute != null)
			{
				if (metadataSearchAttribute.Property is BooleanProperty)
				{
					// Booleans always show as the literal "Yes" or "No", whatever the current
					// culture.
					return Convert.ToBoolean(((BoolAttributeValue) searchAttributeValue).Value, CultureInfo.InvariantCulture) ? "Yes" : "No";
				}
				if (metadataSearchAttribute.Property is FloatProperty)
				{
					// Range and RangeFilter modes both carry a RangeAttributeValue, and its Low
					// and High fill the resource format string.
					if (metadataSearchAttribute.Property.InputMode == InputMode.Range || metadataSearchAttribute.Property.InputMode == InputMode.RangeFilter)
					{
						var rangeAttributeValue = ((RangeAttributeValue) searchAttributeValue);
						return string.Format(CultureInfo.CurrentCulture, Strings.RangeAttributeValueDisplayValue, rangeAttributeValue.Low, rangeAttributeValue.High);
					}
					if (metadataSearchAttribute.Property.InputMode == InputMode.Text)
					{
						return ((StringAttributeValue) searchAttributeValue).Text;
					}
					// Any mode other than range or text holds a single double, formatted in the
					// current culture.
					return ((DoubleAttributeValue) searchAttributeValue).Value.ToString(CultureInfo.CurrentCulture);
				}
				if (metadataSearchAttribute.Property is TextProperty)
				{
					return ((StringAttributeValue) searchAttributeValue).Text;
				}
				if (metadataSearchAttribute.Property is EnumerationProperty)
				{
					if (metadataSearchAttribute.Property.InputMode == InputMode.List)
					{
						// List mode stores a 1-based position into Values as a double, for example
						// 2.0 becomes Values[1]. A value of 0 means nothing is chosen and falls
						// through to the base display.
						int selectedId = Convert.ToInt32(((DoubleAttributeValue) searchAttributeValue).Value, CultureInfo.InvariantCulture);
						if (selectedId != 0)
						{
							return ((EnumerationProperty) metadataSearchAttribute.Property).Values[selectedId - 1];
						}
					}
					else
					{
						// Joins the display values of the selected entries with ", ", in the order
						// of EnumerationEntries rather than selection order. An empty selection
						// yields an empty string.
						var msav = (MultipleSelectionAttributeValue) searchAttributeValue;
						IEnumerable<ItemEntry> enumerationEntries = metadataSearchAttribute.EnumerationEntries;
						return string.Join(", ", enumerationEntries.Where(p => msav.SelectedIds.Contains(p.Id)).Select(entry => entry.DisplayValue));
					}
				}
			}
			return base.GetAttributeDisplayValue(searchAttribute, searchAttributeValue);
		}

		protected override void Search(SearchScope searchScope, int limit, CancellationToken cancellationToken)
		{
			if (searchScope == null)
			{
				// A null scope is reported as an error event and the search ends without throwing.
				FireErrorOccurredEvent(new ArgumentNullException("searchScope"));
				return;
			}

			foreach (Item camera in searchScope.Items)
			{
				// Each camera's work runs on a pool task, but Wait blocks until it ends, so
				// cameras are searched one after another. If the token is cancelled, Wait throws
				// OperationCanceledException and no further cameras start.
				Task.Run(() =>
				{
					// A null relation list is treated as empty, so the camera is reported below as
					// having no metadata item.
					var relatedMetadataItems = camera.GetRelated() ?? new List<Item>();
					var relatedMetadataItemsList = relatedMetadataItems.Where(x => x.FQID.Kind == Kind.Metadata).ToList();

					if (!relatedMetadataItemsList.Any())
					{
						string message = string.Format(CultureInfo.CurrentCulture, "No related metadata item found for camera '{0}'. The device is excluded from the search.", camera.Name);
						FireErrorOccurredEvent(new Exception(message));
						return;
					}

					foreach (Item relatedMetadataItem in relatedMetadataItemsList.Where(x => x.FQID.Kind == Kind.Metadata))
					{
						// Devices without a properties configuration or index server configuration
						// are skipped silently, unlike the reported exclusions below.
						MetadataPropertiesConfiguration metadataPropertiesConfiguration = MetadataPropertiesConfiguration.GetFromItem(relatedMetadataItem);

						bool isMetadataPropertiesConfigurationValid = metadataPropertiesConfiguration != null;

						if (isMetadataPropertiesConfigurationValid == false)
						{
							continue;
						}

						Item indexServerItemCfg = Configuration.Instance.GetItemConfiguration(Constants.AdminPluginId, Constants.IndexServerKind, metadataPropertiesConfiguration.IndexServerId);

						if (indexServerItemCfg == null)
						{
							continue;
						}

						Item metadataPropertyGroupConfiguration = Configuration.Instance.GetItemConfiguration(Constants.AdminPluginId, Constants.MetadataPropertyGroupKind, metadataPropertiesConfiguration.PropertyGroupId);

						// A device whose property group configuration cannot be found is also
						// skipped without an error event.
						if (metadataPropertyGroupConfiguration != null)
						{
							var metadataPropertyGroupItem = new MetadataPropertyGroupItem(metadataPropertyGroupConfiguration);

							GroupProperty searchCategory = metadataPropertyGroupItem.GroupProperties.SingleOrDefault(x => x.PropertyId == _searchCategoryId);

							// The category must exist in the device's group and be indexed,
							// otherwise the whole device is excluded.
							if (searchCategory == null || searchCategory.Indexed == false)
							{
								string message = string.Format(CultureInfo.CurrentCulture, "The Search criteria category is not indexed for metadata device '{0}' related to camera '{1}'. The device is excluded from the search.", relatedMetadataItem.Name, camera.Name);
								FireErrorOccurredEvent(new Exception(message));
								continue;
							}

							var nonIndexedAttributes = new List<string>();
							// BuildMetadataQueries fills nonIndexedAttributes as a side effect.
							// Every offending name is collected first, so one message lists them
							// all before the device is excluded.
							List<MetadataQuery> queries = BuildMetadataQueries(metadataPropertyGroupItem, nonIndexedAttributes);

							if (nonIndexedAttributes.Any())
							{
								string message = string.Format(CultureInfo.CurrentCulture,
									"Attribute(s) '{0}' from criteria '{1}' is not indexed for metadata device '{2}' related to camera '{3}'. The device is excluded from the search.",
									string.Join(",", nonIndexedAttributes), _searchCategoryName, relatedMetadataItem.Name, camera.Name);
								FireErrorOccurredEvent(new Exception(message));
								continue;
							}

							DateTime from = searchScope.From;
							DateTime to = searchScope.To;

							// The window is clamped to the years 1970 to 2100, keeping month, day
							// and time. For example, a year-1 start becomes 1 January 1970, and a
							// year-9999 end becomes 2100.
							if (from.Year < 1970)
							{
								from = from.AddYears(1970 - from.Year);
							}

							if (to.Year > 2100)
							{
								to = to.AddYears(2100 - to.Year);
							}

							try
							{
								var indexServer = new IndexServerItem(indexServerItemCfg);
								// The index server address becomes an http URI built from its host
								// name and port. Exceptions from building the XML or the toolkit
								// are caught by the outer handler.
								string searchToolkitConfigurationXml = BuildSearchToolkitConfigurationXml(new UriBuilder(Uri.UriSchemeHttp, indexServer.HostName, indexServer.Port).ToString(), relatedMetadataItem.FQID.ObjectId, queries);
								var toolkitSearch = (ISearchSourceToolkit) _toolkitFactory.CreateInstance(searchToolkitConfigurationXml);

								try
								{
									// TriggerTime is requested on connect because every hit read
									// below casts that property to IUTCTimeProperty.
									ISet<string> requiredEventProperties = new HashSet<string>(new[] {"TriggerTime"});
									toolkitSearch.Connect(requiredEventProperties, out _);

									try
									{
										toolkitSearch.StartSearch(from, to, 200);

										// The nested try blocks keep teardown paired with setup. A
										// failure while reading still calls StopSearch, and a
										// failure in StartSearch still calls Disconnect. A failure
										// in Connect skips both.
										try
										{
											while (true)
											{
												// Reading stops when no result arrives within the
												// 100 ms wait or once cancellation is requested,
												// even if an item was just returned.
												bool result = toolkitSearch.GetSearchResult(out IData searchResultItem, TimeSpan.FromMilliseconds(100)) && cancellationToken.IsCancellationRequested == false;

												if (!result)
												{
													break;
												}

												// Returned items that are not ISearchData are
												// ignored.
												if (searchResultItem is ISearchData searchResult)
												{
													DateTime triggerTime = ((IUTCTimeProperty) searchResult.GetProperty("TriggerTime")).Value;
													DateTime beginTime = searchResult.BeginTimeStamp;
													DateTime endtime = searchResult.EndTimeStamp;
													string objectId = searchResult.GetObjectId();

													// The hit is attributed to the camera, not to the
													// metadata device that produced it.
													var searchResultData = new SearchResultData
													{
														BeginTime = beginTime,
														TriggerTime = triggerTime,
														EndTime = endtime,
														Item = camera
													};

													// Each hit is raised as its own event with a
													// one-element array.
													FireSearchResultsReadyEvent(new[] {searchResultData});
												}
											}
										}
										catch (Exception exception)
										{
											HandleException(exception);
										}

										toolkitSearch.StopSearch();
									}
									catch (Exception exception)
									{
										HandleException(exception);
									}

									toolkitSearch.Disconnect();
								}
								catch (Exception exception)
								{
									HandleException(exception);
								}
							}
							catch (Exception exception)
							{
								HandleException(exception);
							}
						}
					}
				}).Wait(cancellationToken);
			}
		}

		/// <summary>
		/// Every query list starts with an exact match of "Class" to the category name. Only the
		/// first value of each filled-in attribute is used. Indexing is checked only for Boolean
		/// and multi-select enumeration attributes; float, text and list enumeration queries are
		/// added without that check.
		/// </summary>
		private List<MetadataQuery> BuildMetadataQueries(MetadataPropertyGroupItem metadataPropertyGroupItem, List<string> nonIndexedAttributes)
		{
			var queries = new List<MetadataQuery>
			{
				new MetadataQuery("Class", new IMatch[]
				{
					new ExactMatch(_searchCategoryName)
				})
			};
			ReadOnlyCollection<SearchAttributeValue> searchAttributeValues;

			foreach (var metadataSearchAttribute in SearchCriteria.AttributesWithValues.OfType<MetadataSearchAttribute>())
			{
				if (SearchCriteria.TryGetAttributeValues(metadataSearchAttribute, out searchAttributeValues))
				{
					SearchAttributeValue searchAttributeValue = searchAttributeValues.FirstOrDefault();

					if (searchAttributeValue != null)
					{
						if (metadataSearchAttribute.Property is BooleanProperty)
						{
							// The boolean is turned into text, "True" or "False", which is then
							// matched exactly.
							string value = ((BoolAttributeValue) searchAttributeValue).Value.ToString(CultureInfo.CurrentCulture);

							if (!string.IsNullOrWhiteSpace(value))
							{
								GroupProperty groupProperty = metadataPropertyGroupItem.GroupProperties.SingleOrDefault(x => x.PropertyId == metadataSearchAttribute.Property.Id);

								if (groupProperty == null || groupProperty.Indexed == false)
								{
									nonIndexedAttributes.Add(metadataSearchAttribute.Name);
								}
								else
								{
									queries.Add(new MetadataQuery(metadataSearchAttribute.Name, new IMatch[]
									{
										new ExactMatch(value)
									}));
								}
							}
						}
						if (metadataSearchAttribute.Property is FloatProperty)
						{
							if (metadataSearchAttribute.Property.InputMode == InputMode.Range || metadataSearchAttribute.Property.InputMode == InputMode.RangeFilter)
							{
								var rangeAttributeValue = ((RangeAttributeValue) searchAttributeValue);
								// Low and High are formatted in the current culture, so 1.5 can
								// become "1,5" under a culture with a comma decimal separator.
								queries.Add(new MetadataQuery(metadataSearchAttribute.Name, new IMatch[]
								{
									new RangeMatch(rangeAttributeValue.Low.ToString(CultureInfo.CurrentCulture), rangeAttributeValue.High.ToString(CultureInfo.CurrentCulture))
								}));
							}
							else if (metadataSearchAttribute.Property.InputMode == InputMode.Text)
							{
								queries.Add(new MetadataQuery(metadataSearchAttribute.Name, new IMatch[]
								{
									new ExactMatch(((StringAttributeValue) searchAttributeValue).Text)
								}));
							}
							else
							{
								queries.Add(new MetadataQuery(metadataSearchAttribute.Name, new IMatch[]
								{
									new ExactMatch(((DoubleAttributeValue) searchAttributeValue).Value.ToString(CultureInfo.CurrentCulture))
								}));
							}
						}
						if (metadataSearchAttribute.Property is TextProperty)
						{
							queries.Add(new MetadataQuery(metadataSearchAttribute.Name, new IMatch[]
							{
								new ExactMatch(((StringAttributeValue) searchAttributeValue).Text)
							}));
						}
						if (metadataSearchAttribute.Property is EnumerationProperty)
						{
							if (metadataSearchAttribute.Property.InputMode == InputMode.List)
							{
								// Uses the same 1-based mapping as the display code, and a value
								// of 0 adds no query.
								int selectedId = Convert.ToInt32(((DoubleAttributeValue) searchAttributeValue).Value, CultureInfo.InvariantCulture);
								if (selectedId != 0)
								{
									queries.Add(new MetadataQuery(metadataSearchAttribute.Name, new IMatch[]
									{
										new ExactMatch(((EnumerationProperty) metadataSearchAttribute.Property).Values[selectedId - 1])
									}));
								}
							}
							else
							{
								var value = (MultipleSelectionAttributeValue) searchAttributeValue;
								// An empty selection adds no query and is not checked for
								// indexing.
								if (value.SelectedIds.Count > 0)
								{
									GroupProperty groupProperty = metadataPropertyGroupItem.GroupProperties.SingleOrDefault(x => x.PropertyId == metadataSearchAttribute.Property.Id);
									if (groupProperty == null || groupProperty.Indexed == false)
									{
										nonIndexedAttributes.Add(metadataSearchAttribute.Name);
									}
									else
									{
										// Each selected entry becomes its own ExactMatch inside a
										// single query for the attribute.
										IMatch[] selectedValues = metadataSearchAttribute.EnumerationEntries
											.Where(ie => value.SelectedIds.Contains(ie.Id))
											.Select(ie => (IMatch) new ExactMatch(ie.DisplayValue)).ToArray();
										queries.Add(new MetadataQuery(metadataSearchAttribute.Name, selectedValues));
									}
								}
							}
						}
					}
				}
			}

			return queries;
		}

		/// <summary>
		/// Produces a toolkit element of type search for the metadata provider. Its config/search
		/// section holds the server URI, with a max_queue_size of 5, the device id, and one
		/// search_declaration for each query that still has matches.
		/// </summary>
		private static string BuildSearchToolkitConfigurationXml(string uri, Guid metadataDeviceId, List<MetadataQuery> metadataQueries)
		{
			var toolkitXml = new XElement("toolkit", new XAttribute("type", "search"), new XElement("provider", "metadata"));
			XElement searchXml;

			// searchXml is captured while the tree is built so declarations can be appended to it
			// afterwards.
			toolkitXml.Add(new XElement("config",
				searchXml = new XElement("search",
					new XElement("server_uri", new XAttribute("max_queue_size", "5"), uri),
					new XElement("device_id", metadataDeviceId.ToString()))));
			foreach (MetadataQuery metadataQuery in metadataQueries)
			{
				var propertyElement = new XElement("search_declaration");
				propertyElement.Add(new XElement("property_name", metadataQuery.PropertyName));
				// Matches that convert to null are dropped. A query left with none is omitted
				// entirely, for example a text criterion with empty text.
				List<XElement> matchElements = metadataQuery.MatchElements.Select(MatchToXml).Where(me => me != null).ToList();
				if (matchElements.Any())
				{
					propertyElement.Add(new XElement("search_engine",
						new XElement("plugin_configuration",
							new XElement("query", matchElements))));
					searchXml.Add(propertyElement);
				}
			}

			return toolkitXml.ToString();
		}

		/// <summary>
		/// Returns null for an exact match with a null or empty value, so the caller can drop it.
		/// Any match type other than exact or range throws ArgumentException.
		/// </summary>
		private static XElement MatchToXml(IMatch match)
		{
			if (match is ExactMatch)
			{
				var emv = (ExactMatch) match;
				if (string.IsNullOrEmpty(emv.ExactValue))
				{
					return null;
				}
				return new XElement("match", new XAttribute("type", "exact"), new XAttribute("exact_value", emv.ExactValue));
			}
			if (match is RangeMatch)
			{
				var rmv = (RangeMatch) match;
				// The range element is parsed from an invariant-formatted string, with both values
				// placed in single-quoted attributes.
				return XElement.Parse(string.Format(CultureInfo.InvariantCulture, "<match type='range' from_value='{0}' to_value='{1}'/>", rmv.FromValue, rmv.ToValue));
			}
			throw new ArgumentException("Unsupported match type!");
		}

		/// <summary>
		/// Routes every caught exception to the error event, so searching continues with the next
		/// device.
		/// </summary>
		private void HandleException(Exception e)
		{
			FireErrorOccurredEvent(e);
		}
	}
}
