/*
 * Runs several queued HTTP requests one after another as a single request: AddQueue fills the
 * queue, Create points every queued request's callbacks at this object and starts the head, and
 * Done either starts the next request or reports once to the caller's listener.
 */
using UnityEngine;
using System.Collections.Generic;
using aeJson;
using aeFile;

public class AppHttpRequestMultipleBase : AppHttpRequestBase, AppHttpResponseBase {
    private List<AppHttpRequestBase> m_request_queue = null;
    protected AppHttpResponseBase m_override_response_listener = null;
    public AppHttpRequestMultipleBase() {
        m_request_queue = new List<AppHttpRequestBase>();
    }
    public override void Dispose() {
        m_request_queue.Clear();
        m_request_queue = null;
        base.Dispose();
    }
    public void AddQueue(AppHttpRequestBase request) {
        m_request_queue.Add(request);
    }
    public override void Create(AppHttpResponseBase response, bool without_run = false) {
        if (without_run == false) {
            RunQueuedRequest(response);
        }
    }
    private void RunQueuedRequest(AppHttpResponseBase response) {
        foreach(AppHttpRequestBase request in m_request_queue) {
            request.SetResponseListener(this);
        }
        // Kept only until the chain ends, then cleared in Done.
        m_override_response_listener = response;
        RequestQueuedRequest();
    }
    private void RequestQueuedRequest() {
        AppHttpRequestBase request = m_request_queue[0];
        request.RunAlreadyCreatedRequest();
    }
    /// <summary>
    /// Any error string other than S0000 stops the chain and leaves the failed request at the head.
    /// Example: with three requests succeeding, each Done removes one, and only the third result
    /// reaches the caller.
    /// </summary>
    public void Done(string error, object data) {
        bool is_error = false;
        if (aeHttpResult.eCode.S0000.ToString().Equals(error) == false) {
            is_error = true;
        }
        if (is_error == false) {
            m_request_queue.RemoveAt(0);
        }
        if (is_error == false && m_request_queue.Count > 0) {
            RequestQueuedRequest();
            return;
        }
        m_override_response_listener.Done(error, data);
        m_override_response_listener = null;
    }
}
