/*
 * Reflects over the assemblies holding IBaseService and IDrawDataAccessLayerService and collects
 * every interface that carries [ServiceContract] directly. For each one it builds a WCF
 * ContractDescription, so a contract that cannot be described, or that has no operations, fails
 * the test.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using At.Soldera.Sms2.Shared.DrawDataAccessLayer;
using At.Soldera.Sms2.Shared.Interfaces;
using Xunit;

namespace Interfaces.Tests
{
    public class ContractTests
    {
        [Fact]
        public void EveryServiceContractLoads()
        {
            var contracts = new[] { typeof(IBaseService).Assembly, typeof(IDrawDataAccessLayerService).Assembly }
                .SelectMany(a => a.GetTypes())
                .Where(t => t.IsInterface && t.IsDefined(typeof(ServiceContractAttribute), false))
                .ToList();
            // Guards against an empty search passing the loop trivially.
            Assert.Contains(typeof(IDrawDataAccessLayerService), contracts);
            foreach (var contract in contracts)
            {
                var description = ContractDescription.GetContract(contract);
                Assert.NotEmpty(description.Operations);
            }
        }
    }
}
