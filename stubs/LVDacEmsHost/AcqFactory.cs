// Stand-in for the LVDAC-EMS acquisition server's factory (tcp://localhost:<port>/LVDacEmsAcq.rem): one DAI 9063 per module index and its data providers.
using System;
using System.Collections.Generic;

using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.LVDacEms.Host
{
    public class AcqFactory : MarshalByRefObject, IFactory
    {
        private readonly Dictionary<int, Dai9063> dais = new Dictionary<int, Dai9063>();

        public override object InitializeLifetimeService()
        {
            return null;
        }

        // The DAI of a module index, made on first use and kept
        public Dai9063 GetDai(int moduleIndex)
        {
            if (moduleIndex < 0)
            {
                throw new ArgumentOutOfRangeException("moduleIndex", moduleIndex, "no DAI module has a negative index");
            }
            lock (this.dais)
            {
                Dai9063 dai;
                if (!this.dais.TryGetValue(moduleIndex, out dai))
                {
                    dai = new Dai9063(moduleIndex);
                    this.dais.Add(moduleIndex, dai);
                }
                return dai;
            }
        }

        public object GetMultiInstanceOf(Type type, int moduleIndex)
        {
            if (type == typeof(IEmsDaiController))
            {
                return this.GetDai(moduleIndex);
            }
            throw new NotSupportedException("GetMultiInstanceOf: no instance of " + type + " is served here");
        }

        public object CreateMultiInstance(Type type, int moduleIndex, object argument)
        {
            if (type == typeof(LVBasicAcqDataProvider))
            {
                return new LVBasicAcqDataProvider(this.GetDai(moduleIndex));
            }
            throw new NotSupportedException("CreateMultiInstance: no " + type + " is made here");
        }
    }
}
