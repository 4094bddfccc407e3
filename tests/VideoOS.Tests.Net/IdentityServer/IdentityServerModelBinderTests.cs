using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Primitives;
using VideoOS.IdentityServer.Helper;
using Xunit;

namespace VideoOS.Tests.IdentityServer
{
	public class IdentityServerModelBinderTests
	{
		public class Key
		{
			public int Id { get; set; }
			public string Name { get; set; }
		}

		[Fact]
		public async Task CompositeKeyWithANonNumericIdIsAModelStateError()
		{
			var context = new DefaultModelBindingContext
			{
				ModelMetadata = new EmptyModelMetadataProvider().GetMetadataForType(typeof(List<Key>)),
				ModelName = "keys",
				ModelState = new ModelStateDictionary(),
				ValueProvider = new QueryStringValueProvider(BindingSource.Query,
					new QueryCollection(new Dictionary<string, StringValues> { ["keys"] = "Id=1+Name=a,Id=x+Name=b" }), CultureInfo.InvariantCulture)
			};

			await new CompositeKeyArrayModelBinder<Key>().BindModelAsync(context);

			Assert.False(context.Result.IsModelSet);
			Assert.False(context.ModelState.IsValid);
		}
	}
}
