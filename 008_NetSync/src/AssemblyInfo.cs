[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SelraNia.Tests")]
