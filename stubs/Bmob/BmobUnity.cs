// Stand-in for the Bmob SDK (cn.bmob.api, response, exception, tools): BmobUnity works on the in-process store
// at once and answers in its next Update, as a reply from the network would come in a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using cn.bmob.io;
using cn.bmob.http;
using cn.bmob.response;
using cn.bmob.exception;
using cn.bmob.tools;

namespace cn.bmob.api
{
    public delegate void BmobCallback<T>(T resp, BmobException exception);

    public class BmobUnity : MonoBehaviour
    {
        private Queue<Action> answers = new Queue<Action>();

        void Update()
        {
            for (int count = answers.Count; count > 0; count--)
            {
                answers.Dequeue()();
            }
        }

        public void Find<T>(string tableName, BmobQuery query, BmobCallback<QueryCallbackData<T>> callback) where T : BmobTable, new()
        {
            List<T> results = new List<T>();
            foreach (IDictionary<string, object> row in query.Run(BmobStore.Table(tableName)))
            {
                T item = new T();
                item.readFields(new BmobInput(row));
                results.Add(item);
            }
            answers.Enqueue(() => callback(new QueryCallbackData<T> { results = results }, null));
        }

        public void Create(string tableName, BmobTable data, BmobCallback<CreateCallbackData> callback)
        {
            BmobOutput output = new BmobOutput();
            data.write(output, true);
            IDictionary<string, object> row = BmobStore.Insert(tableName, output.fields);
            answers.Enqueue(() => callback(new CreateCallbackData { objectId = (string)row["objectId"], createdAt = (string)row["createdAt"] }, null));
        }

        public void Update(string tableName, string objectId, BmobTable data, BmobCallback<UpdateCallbackData> callback)
        {
            BmobOutput output = new BmobOutput();
            data.write(output, false);
            IDictionary<string, object> row = BmobStore.Update(tableName, objectId, output.fields);
            if (row == null)
            {
                answers.Enqueue(() => callback(null, Fail("object not found for " + tableName + "/" + objectId)));
                return;
            }
            answers.Enqueue(() => callback(new UpdateCallbackData { updatedAt = (string)row["updatedAt"] }, null));
        }

        // Cloud functions: the stand-in has none.
        public void Endpoint<T>(string eventName, BmobCallback<EndPointCallbackData<T>> callback)
        {
            answers.Enqueue(() => callback(null, Fail("cloud function " + eventName + " does not exist (no cloud functions on the Bmob stand-in)")));
        }

        private static BmobException Fail(string message)
        {
            BmobDebug.Log(BmobDebug.Level.ERROR, message);
            return new BmobException(message);
        }
    }
}

namespace cn.bmob.response
{
    public class QueryCallbackData<T>
    {
        public List<T> results;
    }

    public class CreateCallbackData
    {
        public string objectId;
        public string createdAt;
    }

    public class UpdateCallbackData
    {
        public string updatedAt;
    }

    public class EndPointCallbackData<T> { }
}

namespace cn.bmob.exception
{
    public class BmobException : Exception
    {
        public BmobException(string message) : base(message)
        {
        }
    }
}

namespace cn.bmob.tools
{
    public static class BmobDebug
    {
        public enum Level { INFO, ERROR }

        public static Level level = Level.INFO;
        private static Action<object> logger;

        public static void Register(Action<object> log)
        {
            logger = log;
        }

        internal static void Log(Level at, string message)
        {
            if (logger != null && at >= level)
            {
                logger(message);
            }
        }
    }
}
