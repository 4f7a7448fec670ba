// Stand-in for the maker's RaltaLia.Acq and RaltaLia.AcqInterfaces libraries: the remote factory,
// the data provider that fills a data type from a DAI, and the acquisition client thread.
using System;
using System.Threading;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.AcqInterfaces
{
    public interface IFactory
    {
        object GetMultiInstanceOf(Type type, int moduleIndex);
        object CreateMultiInstance(Type type, int moduleIndex, object argument);
    }
}

namespace RaltaLia.Acq
{
    [Serializable]
    public abstract class LVAcqData
    {
        // Fills this data from the reading pool of the DAI
        public abstract void Acquire(IEmsDaiController dai, int moduleIndex);
    }

    public interface IAcqDataProvider
    {
        // The data read since the last call, or null when the DAI has no new reading
        LVAcqData[] GetData();
    }

    public delegate IAcqDataProvider InitializeAcq();

    public delegate void UpdateData(LVAcqData[] data);

    public class LVBasicAcqDataProvider : MarshalByRefObject, IAcqDataProvider
    {
        private IEmsDaiController dai;
        private Type dataType;
        private int moduleIndex;
        private int count;
        private int lastReading = -1;

        public LVBasicAcqDataProvider(IEmsDaiController dai)
        {
            this.dai = dai;
        }

        public void InitDataReception(Type dataType, int moduleIndex, int count)
        {
            this.dataType = dataType;
            this.moduleIndex = moduleIndex;
            this.count = count;
        }

        public LVAcqData[] GetData()
        {
            int reading = this.dai.GetReadingCount();
            if (this.dataType == null || reading == this.lastReading)
            {
                return null;
            }
            this.lastReading = reading;
            LVAcqData[] data = new LVAcqData[this.count];
            for (int i = 0; i < this.count; i++)
            {
                data[i] = (LVAcqData)Activator.CreateInstance(this.dataType);
                data[i].Acquire(this.dai, this.moduleIndex);
            }
            return data;
        }
    }

    public interface IAcqClient
    {
        void ResumeThread();
        void StopThread();
    }

    // A thread that gets its provider, then hands each batch of data to UpdateData
    // (on the thread that created the client, when it has a message loop) until stopped.
    public class LVAcqClient : IAcqClient
    {
        private InitializeAcq initializeAcq;
        private UpdateData updateData;
        private SynchronizationContext context;
        private Thread thread;
        private volatile bool stopped;

        public LVAcqClient(InitializeAcq initializeAcq, UpdateData updateData)
        {
            this.initializeAcq = initializeAcq;
            this.updateData = updateData;
            this.context = SynchronizationContext.Current;
        }

        public void ResumeThread()
        {
            if (this.thread == null)
            {
                this.thread = new Thread(this.Run);
                this.thread.IsBackground = true;
                this.thread.Start();
            }
        }

        public void StopThread()
        {
            this.stopped = true;
        }

        private void Run()
        {
            try
            {
                IAcqDataProvider provider = this.initializeAcq();
                while (!this.stopped)
                {
                    LVAcqData[] data = provider.GetData();
                    if (data != null && !this.stopped)
                    {
                        if (this.context != null)
                        {
                            this.context.Post(delegate { this.updateData(data); }, null);
                        }
                        else
                        {
                            this.updateData(data);
                        }
                    }
                    Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("LVAcqClient: " + e.Message);
            }
        }
    }
}
