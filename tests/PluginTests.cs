using System.Linq;
using Lorvomex.Host;
using Xunit;
using Hierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;

public class PluginTests
{
    [Fact]
    public void InstallPublishesTheDocumentTypeTreeWithActions()
    {
        using (var host = new Host())
        {
            var purchase = Repository.DocumentTypes[Hierarchy.Types.Foreign.PurchaseDocuments.Guid];
            Assert.Equal(Hierarchy.Types.Foreign.Guid, purchase.ParentId);
            Assert.Contains(host.Manager.ActionsOf(purchase), a => a.Id == Hierarchy.Dictionaries.Actions.Elements.Accept.Guid);
            Assert.True(Repository.Dimensions.ContainsKey(Hierarchy.Dimensions.IsAccepted.Guid));
            Assert.True(Repository.Classifications.Count > 0);
        }
    }
}
