/*
 * Records microphone audio through DirectSound into a 16-bit, 22050 Hz mono PCM WAV file.
 * Construction fixes the format, writes a 44-byte header with zero sizes, opens the first capture
 * device, and sets up a 16 KB looping buffer with 16 notify points on one event. A background
 * thread wakes on that event and copies newly captured bytes from the circular buffer to the file.
 * start, pause and stop drive the buffer. stop ends the thread, reads the rest, patches the two
 * size fields and closes the file, so it must be called for a valid WAV. When no device exists,
 * only the file is created and closed.
 */
using System;
using System.Windows.Forms;
using System.IO;

using Microsoft.DirectX.DirectSound;
using System.Threading;

namespace AlneVio.Library
{
    public class RecordHelper
    {
        //var
        private string strRecSaveFile = string.Empty;

        //声明各必要变量
        private Notify myNotify;    //位置标志
        private FileStream fsWav;       //用于把数据写入文件里
        /// <summary>
        /// Read position inside the circular capture buffer, always kept in 0 to iBufferSize - 1 by
        /// the modulo in RecordCapturedData.
        /// </summary>
        private int iBufferOffset;      //数据起始位置
        /// <summary>
        /// Running count of audio bytes written, used by stop to fill the header size fields.
        /// </summary>
        private int iSampleSize;        //采样大小
        private int iNotifySize;        //指定多少字节产生一次 Notify 消息
        private int iNotifyNum = 16;    //通知点个数
        private int iBufferSize;        //缓冲区大小

        private BinaryWriter mWriter;

        //声明一个捕获设备
        private Capture capture;
        //捕获缓冲区对象
        private CaptureBuffer capturebuffer;
        //缓冲区通知对象
        private AutoResetEvent notifyevent;
        //线程
        private Thread notifythread;

        //初始化音频数据格式
        private WaveFormat mWavFormat;

        //构造函数
        public RecordHelper()
        {
            this.Initialize(appconfig.root+"tmp.wav");
        }
        public RecordHelper(string SavePath)
        {
            this.Initialize(SavePath);
        }
        /// <summary>
        /// Order matters: the header is written from mWavFormat, so the format is set first.
        /// Without a device, the buffer, event and thread are never created.
        /// </summary>
        private void Initialize(string SavePath)
        {
            strRecSaveFile = SavePath;
            //设置音频数据格式
            mWavFormat = SetWaveFormat();
            //创建音频文件
            CreateWaveFile(strRecSaveFile);
            //创建捕捉设备，没有设备时关闭已打开的文件
            if (!CreateCaptureDevice())
            {
                fsWav.Close();
                return;
            }
            //创建保存数据的buffer
            CreateCaptureBuffer();
            //创建buffer通知
            CreateNotification();
        }

        //设置音频格式
        private WaveFormat SetWaveFormat()
        {
            // 16-bit mono gives BlockAlign 1 * 2 = 2 and AverageBytesPerSecond 2 * 22050 = 44100.
            WaveFormat waveformat = new WaveFormat();

            //音频格式 pcm，往下还有很多，更详细的声音，比如MP3等
            waveformat.FormatTag = WaveFormatTag.Pcm;

            //采样率
            waveformat.SamplesPerSecond = 22050;

            //设置采样数据格式，如果为PCM，一般为16位（2字节）
            waveformat.BitsPerSample = 16;

            //渠道数目1-mono 2-stereo
            waveformat.Channels = 1;

            //每个block的字节数，一般为声道数*采样大小
            waveformat.BlockAlign = (short)(waveformat.Channels * (waveformat.BitsPerSample / 8));

            //每秒字节数
            waveformat.AverageBytesPerSecond = waveformat.BlockAlign * waveformat.SamplesPerSecond;

            return waveformat;
        }

        //创建一个wav文件
        private void CreateWaveFile(string strFileName)
        {
            // Create truncates an older file, so no stale bytes follow the new data.
            fsWav = new FileStream(strFileName, FileMode.Create);
            mWriter = new BinaryWriter(fsWav);

            char[] ChunkRiff = { 'R', 'I', 'F', 'F' };
            char[] ChunkType = { 'W', 'A', 'V', 'E' };
            char[] ChunkFmt = { 'f', 'm', 't', ' ' };
            char[] ChunkData = { 'd', 'a', 't', 'a' };

            // The value 1 lands in the 2-byte field right after the fmt chunk length, where WAV
            // keeps the PCM format code.
            short shPad = 1;//文件格式标志，空1个字节，没用
            int nFormatChunkLength = 0x10; //fmt数据块的大小，可以设置为16,18,40

            int nAudioFormat = 0;
            short shBlockAlign = 0;

            // For the 16-bit mono format set here this picks 2, matching BlockAlign. Combinations
            // not listed leave 0.
            if (8 == mWavFormat.BitsPerSample && 1 == mWavFormat.Channels)
            {
                shBlockAlign = 1;
            }
            else if ((8 == mWavFormat.BitsPerSample && 2 == mWavFormat.Channels) || (16 == mWavFormat.BitsPerSample && 1 == mWavFormat.Channels))
            {
                shBlockAlign = 2;
            }
            else if (16 == mWavFormat.BitsPerSample && 2 == mWavFormat.Channels)
            {
                shBlockAlign = 4;
            }

            // Written in order, these fields make a 44-byte header: the RIFF size sits at byte 4
            // and the data size at byte 40, which are the two spots stop rewrites.
            mWriter.Write(ChunkRiff);
            // A zero placeholder for the RIFF size, replaced in stop.
            mWriter.Write(nAudioFormat);
            mWriter.Write(ChunkType);
            mWriter.Write(ChunkFmt);
            mWriter.Write(nFormatChunkLength);
            mWriter.Write(shPad);
            mWriter.Write(mWavFormat.Channels);
            mWriter.Write(mWavFormat.SamplesPerSecond);
            mWriter.Write(mWavFormat.AverageBytesPerSecond);
            mWriter.Write(shBlockAlign);
            mWriter.Write(mWavFormat.BitsPerSample);
            mWriter.Write(ChunkData);
            // A zero placeholder for the data size, replaced in stop.
            mWriter.Write(0);
        }

        //创建捕捉设备
        private bool CreateCaptureDevice()
        {
            ////从设备类对象中取得采集设备类对象经音频采集设备枚举，为应用程序指定音频采集设备该返回类对象是一个集合CaptureDeviceCollection类，
            ////其中Description是返回的设备名，DriverGuid是返回一个唯一指定的全局ID
            CaptureDevicesCollection capturedevice = new CaptureDevicesCollection();
            Guid deviceGuid;
            // Only the first enumerated device is used. With none, capture stays null and the
            // constructor closes the file and stops there.
            if (capturedevice.Count > 0)
            {
                deviceGuid = capturedevice[0].DriverGuid;
            }
            else
            {
                MessageBox.Show("当前没有可用于音频捕捉的设备", "系统提示");
                return false;
            }
            //创建捕捉设备
            capture = new Capture(deviceGuid);
            return true;
        }

        //创建缓冲区
        private void CreateCaptureBuffer()
        {
            CaptureBufferDescription capturebuffer_d = new CaptureBufferDescription();

            //设置采样数据格式参数
            capturebuffer_d.Format = mWavFormat;
            //产生16个通知点（像产生广播一样每隔一个指定的时间量产生消息），缓冲区大小=通知点个数*通知点
            iNotifySize = 1024;
            // 16 * 1024 = 16384 bytes, about 0.37 s of audio at 44100 bytes per second.
            iBufferSize = iNotifyNum * iNotifySize;
            //设置缓冲区大小
            capturebuffer_d.BufferBytes = iBufferSize;//16kb，用于缓存声音数据，它的大小可以自已设置，建议根据捕获时的操作时间和WaveFormat（WaveFormat是捕获声音时传递的参数）来设置

            //创建缓冲区
            capturebuffer = new CaptureBuffer(capturebuffer_d, capture);
        }

        //创建消息
        private void CreateNotification()
        {
            //产生通知点数组
            BufferPositionNotify[] bufferpositionnotify = new BufferPositionNotify[iNotifyNum];
            //根据事件得到通知点Handle
            notifyevent = new AutoResetEvent(false);
            //创建线程
            notifythread = new Thread(new ThreadStart(RecoData));
            // A background thread, so a helper that is never stopped does not keep the process alive.
            notifythread.IsBackground = true;
            //启动线程
            notifythread.Start();

            for (int count = 0; count < iNotifyNum; count++)
            {
                //通知点数据以及通知间隔时间
                bufferpositionnotify[count].Offset = iNotifySize + count * iNotifySize - 1;
                bufferpositionnotify[count].EventNotifyHandle = notifyevent.SafeWaitHandle.DangerousGetHandle();
            }
            myNotify = new Notify(capturebuffer); //该对象可以指定记录光标位置
            myNotify.SetNotificationPositions(bufferpositionnotify);
        }

        //线程
        private void RecoData()
        {
            //用于录制音频的线程（我们立即开始是因为缓冲区可以持久存在，我们不需要在每次开始和停止捕获时都创建缓冲区。）
            while (true)
            {
                // Infinite timeout, so the thread sleeps until a notify point or stop sets the
                // event.
                notifyevent.WaitOne(-1, true);
                // stop aborts the thread only outside this lock, so a read is never cut short.
                lock (this)
                {
                    RecordCapturedData();
                }
            }
        }

        //捕获数据
        private void RecordCapturedData()
        {
            byte[] CaptureData = null;
            int ReadPos;  //指定到光标位置
            int CapturePos;  //当前的采集位置（每次启动存储声音后都为0）
            int LockSize;   //当前采集缓冲区={ReadPos位置-iBufferOffset位置}的个数

            //用于锁定缓冲区  
            capturebuffer.GetCurrentPosition(out CapturePos, out ReadPos);

            //锁定缓冲区大小
            LockSize = ReadPos - iBufferOffset;
            //LockSize为0则返回
            if (LockSize == 0)
            {
                return;
            }
            //LockSize为负数则获得缓冲区的大小加上缓冲区内的大小
            if (LockSize < 0)
            {
                LockSize += iBufferSize;
            }
            //读取捕获到的数据用于写入WAV格式文件
            CaptureData = (byte[])capturebuffer.Read(iBufferOffset, typeof(byte), LockFlag.None, LockSize);

            //写入文件
            mWriter.Write(CaptureData, 0, CaptureData.Length);
            //求采样
            iSampleSize += CaptureData.Length;

            //偏移iBufferOffset
            iBufferOffset += CaptureData.Length;
            // Continuing the example, (15360 + 2048) % 16384 leaves the offset at 1024.
            iBufferOffset %= iBufferSize;
        }

        //开始录音
        public void start()
        {
            // Looping capture, so the buffer wraps and keeps filling until stopped.
            capturebuffer.Start(true);
        }

        //暂停录制
        public void pause()
        {
            // Only the buffer stops. The file, offset and thread stay, so start resumes into the
            // same file.
            capturebuffer.Stop();
        }

        //停止录制
        public void stop()
        {
            capturebuffer.Stop();

            if (notifyevent != null)
            {
                notifyevent.Set();
            }

            // The worker may have been woken by the Set: the abort waits for its read to finish, and
            // the final read below starts only once the thread has ended.
            lock (this)
            {
                notifythread.Abort(); //会出现线程终止异常
            }
            notifythread.Join();
            //这里为了安全，因为后台线程可能没有结束，
            //所以再根据当前的录制状态做一次录制以保证不会丢掉数据
            RecordCapturedData();

            //改写头文件
            mWriter.Seek(4, SeekOrigin.Begin);      //偏移四个字节写入文件总长度
            // The RIFF size counts everything after its own 8 bytes: 36 header bytes plus the
            // data, so 44100 data bytes give 44136.
            mWriter.Write(iSampleSize + 36);
            mWriter.Seek(40, SeekOrigin.Begin);     //偏移40字节代表写入的数据长度
            mWriter.Write(iSampleSize);
            //写完之后关闭文件
            mWriter.Close();
            fsWav.Close();
            // Cleared after closing, so the writer and stream cannot be used again.
            mWriter = null;
            fsWav = null;
        }

    }
}
